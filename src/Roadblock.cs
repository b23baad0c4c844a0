using UnityEngine;

/// <summary>
/// 路障：挡路、可被打坏的角色，血量取 Zombie.csv 中 id 的行
/// </summary>
public class Roadblock : Character
{
    public override void Init(GameObjectPool _pool)
    {
        lifeMax = DataManager.Zombies.GetObject(id).Life;
        base.Init(_pool);
    }
}
