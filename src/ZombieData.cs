/// <summary>
/// 僵尸（Zombie.csv），也是陷阱、传送门、箭头等场景物体的行（PrefabPath）。
/// Type 4 为首领；Life 血量，Damage 每次攻击的伤害，MoveSpeed 每秒移动，AttackRange 横向攻击距离。
/// </summary>
public class ZombieData
{
    public int Id;
    public string Name;
    public string PrefabPath;
    public int Type;
    public float Life;
    public float Damage;
    public float MoveSpeed;
    public float AttackRange;
}
