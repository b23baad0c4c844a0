/// <summary>
/// 英雄升级（HeroUpgrades.csv），主键 FromId 为当前等级ID（原始ID*100+(等级-1)，一级为原始ID），
/// ToId 为下一级ID，满级(70)为0；Gold/Gems 为升到下一级的花费。
/// </summary>
public class HeroUpgrades
{
    /// <summary>
    /// For example, hero 3 at level 2 has FromId 301 and ToId 302. At level 70 the row is 369 with
    /// a ToId of 0.
    /// </summary>
    public int FromId;
    public int ToId;
    public int Gold;
    public int Gems;
    public float Damage;
    public float LifeMax;
    public float MoveSpeed;
    public float DisplayDamage;
    public float DisplayHealth;
    public float DisplayArmor;
    public float DisplaySpeed;
    public float DisplayOverall;
}
