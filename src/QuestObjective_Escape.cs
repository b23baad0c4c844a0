/*
 * Each frame, after the clock advances, reaching x >= target finishes the level, shows the plane
 * there and completes the battle after 3 seconds. A positive targetParam is a time limit in
 * seconds; zero means no limit.
 */
using UnityEngine;

/// <summary>
/// 逃离：主角走到 x = target 即完成（飞机接走后结算）；targetParam 秒内未到达则失败。
/// </summary>
public class QuestObjective_Escape : QuestObjective
{
    protected override void Update()
    {
        base.Update();
        if (isFinished || isFailed || BattleScene.Instance.isComplete)
        {
            return;
        }
        if (BattleScene.Instance.hero.transform.localPosition.x >= target)
        {
            isFinished = true;
            BattleScene.Instance.ShowPlane(target);
            BattleScene.Instance.Complete(true, 3f);
        }
        else if (targetParam > 0 && questTime > targetParam)
        {
            isFailed = true;
        }
    }
}
