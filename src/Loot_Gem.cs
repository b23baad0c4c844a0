/*
 * Gem pickup passes its value to BattleScene before the shared Loot pickup runs.
 */
using UnityEngine;

/// <summary>
/// 宝石掉落
/// </summary>
public class Loot_Gem : Loot
{
    public override void Pick()
    {
        BattleScene.Instance.GetLootGoldGemSLBTemp(0, value, 0);
        base.Pick();
    }

    /// <summary>
    /// 屏幕内的宝石飞向 _target 被拾取（飞行不绘制，直接拾取）
    /// </summary>
    public void GemInScreen(Vector3 _target, float _speed)
    {
        // _target and _speed go unused; off-screen gems stay unpicked.
        if (Util.IsInScreen(transform))
        {
            Pick();
        }
    }
}
