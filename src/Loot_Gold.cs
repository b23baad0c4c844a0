/*
 * Gold pickup passes its value to BattleScene before the shared Loot pickup runs.
 */
using UnityEngine;

/// <summary>
/// 金币掉落
/// </summary>
public class Loot_Gold : Loot
{
    public override void Pick()
    {
        // Value goes in the first slot; Loot_Gem fills the second.
        BattleScene.Instance.GetLootGoldGemSLBTemp(value, 0, 0);
        base.Pick();
    }

    /// <summary>
    /// 屏幕内的金币飞向 _target 被拾取（飞行不绘制，直接拾取）
    /// </summary>
    public void GoldInScreen(Vector3 _target, float _speed)
    {
        if (Util.IsInScreen(transform))
        {
            Pick();
        }
    }
}
