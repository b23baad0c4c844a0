/// <summary>
/// 武器升级（WeaponUpgrades.csv），主键 FromId 为当前等级ID（原始ID*100+(等级-1)，一级为原始ID），
/// ToId 为下一级ID，满级(70)为0；Gold/Gems 为升到下一级的花费，DamageMin/DamageMax 为该级单发伤害。
/// </summary>
public class WeaponUpgrades
{
    public int FromId;
    public int ToId;
    public int Gold;
    public int Gems;
    public float DamageMin;
    public float DamageMax;
}
