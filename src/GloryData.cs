/// <summary>
/// 无尽模式荣誉（Glory.csv）。Category 1 的领取记入 ReceivedAchievement，所以 Id 不与成就重复（从1001起）。
/// </summary>
public class GloryData
{
    public int Id;
    public string Name;
    public int Category;
    public int Target;
    public int IconColor;
    public int RewardGold;
    public int RewardGems;
    public int RewardEndlessGold;
}
