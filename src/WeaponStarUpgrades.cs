/// <summary>
/// 武器升星（WeaponStarUpgrades.csv），主键 FromId 为当前星级ID，ToId 为下一星级ID，Fragment 为所需碎片。
/// </summary>
public class WeaponStarUpgrades
{
    public int FromId;
    public int ToId;
    public int Fragment;
}
