/// <summary>
/// 僵尸（Zombie.csv）。
/// </summary>
public class ZombieData
{
    public int Id;
    public string Name;
    public string PrefabPath;
}
