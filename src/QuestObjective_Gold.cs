/*
 * Tracks the most damage dealt to a type-4 enemy and turns it into a life stage. The objective
 * ends on time or when the final stage is reached, and the damage converts to gold one for one.
 */
using UnityEngine;

/// <summary>
/// 金币关（世界首领）：target 秒结束，或首领的 targetParam 段血都打掉时结束。
/// scoreCount 为打掉首领的血量（换金币），bossLifeStage 为打到的首领血段（1 起）。
/// </summary>
public class QuestObjective_Gold : QuestObjective
{
    public float scoreCount;
    public int bossLifeStage = 1;

    protected override void Update()
    {
        base.Update();
        if (isFinished || isFailed)
        {
            return;
        }
        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {
            if (enemy.type == 4)
            {
                scoreCount = Mathf.Max(scoreCount, enemy.lifeMax - enemy.life);
                // Example: lifeMax 1000, targetParam 5 and 450 damage give 1 + (int)(0.45 × 5) =
                // 3. Clamp keeps the result within 1 to targetParam, and Max on the line above
                // keeps the highest damage seen.
                bossLifeStage = Mathf.Clamp(1 + (int)(scoreCount / enemy.lifeMax * targetParam), 1, targetParam);
            }
        }
        isFinished = questTime >= target || bossLifeStage >= targetParam;
    }

    /// <summary>
    /// 分数换得的金币
    /// </summary>
    public int GoldByScore()
    {
        return (int)scoreCount;
    }
}
