using UnityEngine;

/// <summary>
/// 无尽模式：没有完成条件，记录到达的层 currStage 和分数 score
/// </summary>
public class QuestObjective_EndLess : QuestObjective
{
    public int currStage;
    public int score;
}
