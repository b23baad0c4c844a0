using UnityEngine;

/// <summary>
/// 金币关（世界首领）：target 秒结束，按打出的分数 scoreCount 换金币，bossLifeStage 为打到的首领血段（1 起）
/// </summary>
public class QuestObjective_Gold : QuestObjective
{
    public float scoreCount;
    public int bossLifeStage = 1;

    protected override void Update()
    {
        base.Update();
        if (!isFinished && !isFailed && questTime >= target)
        {
            isFinished = true;
        }
    }

    /// <summary>
    /// 分数换得的金币
    /// </summary>
    public int GoldByScore()
    {
        return (int)scoreCount;
    }
}
