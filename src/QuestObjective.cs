/*
 * Base for level objectives: it holds the finished and failed flags that Quest polls, the target
 * values from level data, and an elapsed-time clock. While enabled it listens to the CHARACTER_DIE
 * broadcast and forwards each death to the overridable OnCharacterDie. The subclasses' Update
 * overrides call base.Update, so questTime keeps counting for them.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 任务目标基类。子类名为 "QuestObjective_" + LevelData.QuestObjectiveType。
/// questTime 为已用时间（战斗结束后停止）。
/// </summary>
public class QuestObjective : MonoBehaviour
{
    public bool isFinished;
    public bool isFailed;
    public float questTime;
    /// <summary>
    /// 目标（LevelData.QuestObjectiveTarget）
    /// </summary>
    public float target;
    /// <summary>
    /// 目标参数（LevelData.QuestObjectiveParam）
    /// </summary>
    public int targetParam;

    public virtual void Init(float _target, float _param)
    {
        target = _target;
        // The float parameter is truncated toward zero, e.g. 2.7 becomes 2.
        targetParam = (int)_param;
    }

    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
    }

    /// <summary>
    /// 有角色死亡（击杀计数的目标重写它）
    /// </summary>
    protected virtual void OnCharacterDie(Character _character)
    {
    }

    protected virtual void Update()
    {
        // The clock freezes once the objective resolves or the battle ends, so questTime holds the
        // time taken.
        if (isFinished || isFailed || BattleScene.Instance.isComplete)
        {
            return;
        }
        questTime += Time.deltaTime;
    }
}
