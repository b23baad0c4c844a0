/*
 * Polls the main objective each frame and broadcasts QUEST_FINISH when it finishes, or
 * BATTLE_COMPLETE when it fails. _notified limits this to one message. Nothing is sent while there
 * is no objective or once the battle is complete.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 本关任务：主目标 objectives 完成时广播 QUEST_FINISH，失败时广播 BATTLE_COMPLETE（各一次）
/// </summary>
public class Quest : MonoBehaviour
{
    public QuestObjective objectives;
    public QuestObjective_Stage objectives_stage;

    bool _notified;

    public bool isFinished
    {
        get { return objectives != null && objectives.isFinished; }
    }

    void Update()
    {
        if (_notified || objectives == null || BattleScene.Instance.isComplete)
        {
            return;
        }
        if (objectives.isFinished)
        {
            _notified = true;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.QUEST_FINISH.ToString());
        }
        else if (objectives.isFailed)
        {
            _notified = true;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_COMPLETE.ToString());
        }
    }
}
