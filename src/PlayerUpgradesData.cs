/// <summary>
/// 玩家等级（PlayerUpgrades.csv），Id 为等级，Experience 为从该级升到下一级所需经验。
/// </summary>
public class PlayerUpgradesData
{
    public int Id;
    public int Experience;
}
