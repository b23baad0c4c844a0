/*
 * Endless mode's main objective never sets isFinished itself; it only accumulates score and a
 * floor count. Zombie kills add score, and QuestObjective_StageForEndless calls StageUp for each
 * cleared floor.
 */
using UnityEngine;

/// <summary>
/// 无尽模式：没有完成条件（主角倒下才结束），记录已爬的层数 currStage 和分数 score。
/// 每杀一个僵尸得 ScorePerKill × 当前层；每爬一层记下到这层时的分数（从下一层开始时取其八成），每十层得一个无尽金币。
/// </summary>
public class QuestObjective_EndLess : QuestObjective
{
    const int ScorePerKill = 10;

    public int currStage;
    public int score;

    protected override void OnCharacterDie(Character _character)
    {
        if (_character.IsZombie() && !BattleScene.Instance.isComplete)
        {
            // Points scale with the floor: a kill on floor 0 gives 10, and after two StageUp calls
            // it gives 30.
            score += ScorePerKill * (currStage + 1);
        }
    }

    /// <summary>
    /// 爬上一层
    /// </summary>
    public void StageUp()
    {
        currStage++;
        // Per-floor record under a key such as EndlessScore5, overwritten only by a higher score.
        string key = Pref_Key.EndlessScore.ToString() + currStage;
        if (score > GameRunningData.LoadData(key, 0))
        {
            GameRunningData.SaveData(key, score);
        }
        // Every tenth floor grants one endless gold.
        if (currStage % 10 == 0)
        {
            BattleScene.Instance.GetLootGoldGemSLBTemp(0, 0, 1);
        }
    }
}
