/// <summary>
/// 关卡奖励（LevelReward.csv）：LootGoldAmount 为过关的基础金币；金币关的 Gold 为该关金币上限。
/// </summary>
public class LevelRewardData
{
    public int Id;
    public int LevelId;
    public int Gold;
    public int LootGoldAmount;
}
