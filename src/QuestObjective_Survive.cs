using UnityEngine;

/// <summary>
/// 坚持 target 秒即完成。targetParamCount 为已失去的数量（结算时 targetParam - targetParamCount 评星）。
/// </summary>
public class QuestObjective_Survive : QuestObjective
{
    public int targetParamCount;

    protected override void Update()
    {
        base.Update();
        if (!isFinished && !isFailed && questTime >= target)
        {
            isFinished = true;
        }
    }
}
