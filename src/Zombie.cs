using UnityEngine;

/// <summary>
/// 敌人。追击、攻击的行为不在这里。
/// </summary>
public class Zombie : Character
{
    /// <summary>
    /// 关卡表未指定掉落时的默认掉落
    /// </summary>
    public static string lootPrefabPath = "Prefab/Loot/Gold";

    public ZombieAttackMode attackMode;

    public override bool IsZombie()
    {
        return true;
    }
}
