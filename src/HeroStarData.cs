/// <summary>
/// 英雄星级（HeroStar.csv），主键为星级ID：一星为原始ID，N星为 原始ID*100+(N-1)。
/// 每项为每级成长（Util.ParameterFormula 的 starParam），*FixedGrowth 为星级固定加成。
/// </summary>
public class HeroStarData
{
    /// <summary>
    /// For example, the row for hero 7 at three stars has Id 702.
    /// </summary>
    public int Id;
    /// <summary>
    /// Each stat comes in a pair: a growth value for each level and a fixed bonus for the star.
    /// </summary>
    public float Damage;
    public float DamageFixedGrowth;
    public float Life;
    public float LifeFixedGrowth;
    public float MoveSpeed;
    public float MoveSpeedFixedGrowth;
    public float DisplayDamage;
    public float DisplayHealth;
    public float DisplayArmor;
    public float ArmorFixedGrowth;
    public float DisplaySpeed;
    public float DisplayOverall;
    public float OverallFixedGrowth;
}
