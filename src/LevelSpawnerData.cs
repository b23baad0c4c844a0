/// <summary>
/// 刷怪点（LevelSpawner/&lt;关卡ID&gt;.csv），用法见 CharacterSpawner。
/// ZombieId 非0时 PrefabPath 取自 Zombie.csv；NormalOrHard：0 都刷，1 仅普通，2 仅困难。
/// AttackMode 为 ZombieAttackMode 的名字，空为预制体默认。
/// </summary>
public class LevelSpawnerData
{
    public int Id;
    public int StageLevel;
    /// <summary>
    /// With a value of 0, the row's own PrefabPath is used.
    /// </summary>
    public int ZombieId;
    public string PrefabPath;
    public int Capacity;
    public int Count;
    public float Probability;
    /// <summary>
    /// On a hard level, rows with 0 or 2 spawn. On a normal level, rows with 0 or 1 spawn.
    /// </summary>
    public int NormalOrHard;
    public float StartX;
    public float StartY;
    public float StartTime;
    public float SpawnX;
    public float SpawnY;
    public float DistanceX;
    public float DistanceY;
    public float MinInterval;
    public float MaxInterval;
    public string AttackMode;
    public string LootPrefabPath;
    public int LootValue;
    public int LootCount;

    public override string ToString()
    {
        // Prints only four fields, for example "[LevelSpawnerData: Id=3, StageLevel=1, ZombieId=0,
        // PrefabPath=...]".
        return string.Format("[LevelSpawnerData: Id={0}, StageLevel={1}, ZombieId={2}, PrefabPath={3}]", Id, StageLevel, ZombieId, PrefabPath);
    }
}
