/// <summary>
/// 成就（Achievement.csv）。Explain 可含 {0}，填入 Target。
/// Category：1 升级英雄或武器次数，2 击杀僵尸数，3 通关普通关卡，4 通关困难关卡，5 通关特殊关卡，
/// 8 幸运转盘次数，9 老虎机次数，10 无尽模式次数（与 AchievementItem.OnTo 的跳转一致）。
/// Progress 不在表中，由 MedalControler 计算，-100 表示已完成可领取。
/// </summary>
public class AchievementData
{
    public int Id;
    public string Name;
    public string Explain;
    public int Category;
    public int OpenLevel;
    public int Target;
    public int RewardGold;
    public int RewardGems;
    public int Progress;
}
