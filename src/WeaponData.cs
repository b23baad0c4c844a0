/// <summary>
/// 武器（Weapon.csv），主键为原始ID（1~99）。Quality 1~5，AttackType 为 AttributeType 的值，Cooldown 为射击间隔（秒）。
/// </summary>
public class WeaponData
{
    public int Id;
    public string Name;
    public int Quality;
    /// <summary>
    /// Holds an AttributeType value as a plain int, so comparing it with the enum needs a cast.
    /// </summary>
    public int AttackType;
    public int AmmoCapacity;
    /// <summary>
    /// Seconds between shots, so 0.5 gives two shots a second.
    /// </summary>
    public float Cooldown;
    public int DefaultStar;
    public int MaxStar;
    public int FragmentTotal;
    public string DisplayFeature;
    public string IconPrefab;
}
