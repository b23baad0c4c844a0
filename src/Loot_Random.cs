/*
 * Pool-backed loot that, on each Init, replaces finalLoot with one entry picked at random from
 * lootUnits.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 随机掉落：Init 时从 lootUnits 中随机取一种放入 finalLoot
/// </summary>
public class Loot_Random : Loot
{
    /// <summary>
    /// 可能的掉落（预制体上配置）
    /// </summary>
    public List<LootUnit> lootUnits = new List<LootUnit>();

    public List<LootUnit> finalLoot = new List<LootUnit>();

    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);
        finalLoot = new List<LootUnit>();
        if (lootUnits.Count > 0)
        {
            // Integer Random.Range excludes its max, so the index runs from 0 to Count-1; an empty
            // lootUnits leaves finalLoot empty.
            finalLoot.Add(lootUnits[Random.Range(0, lootUnits.Count)]);
        }
    }
}
