/*
 * Splits a level into camera ranges and counts zombie kills per range. Each death raises
 * stageKill, and reaching a range's target advances stageCleared. Each frame the hero's move
 * rectangle reaches only to the end of the first uncleared range. When the hero walks past the
 * start of a range whose predecessor is cleared, the scene's currHeroStage advances and spawning
 * is held off for one second.
 */
using UnityEngine;

/// <summary>
/// 关卡分段：第 i 段在 cameraRangeX[i] 到 cameraRangeX[i+1] 之间，杀够 stageTargets[i] 个僵尸即清完。
/// 主角只能走到已清完各段的下一段末尾；走进新的一段 currHeroStage 加一，1 秒后 spawnDelayTimeOut 为真才开始刷怪。
/// 各段清完即完成。
/// 也可作主目标（"Stage" 关：消灭所有敌人），这时随分段目标完成。
/// </summary>
public class QuestObjective_Stage : QuestObjective
{
    public int[] stageTargets;
    public int[] cameraRangeX;
    public bool spawnDelayTimeOut = true;
    /// <summary>
    /// 已清完的段数，当前段已杀的数量
    /// </summary>
    public int stageCleared;
    public int stageKill;

    public virtual void Init(int[] _stageTargets, int[] _cameraRangeX, float _portalDistance)
    {
        stageTargets = _stageTargets;
        cameraRangeX = _cameraRangeX;
    }

    protected override void OnCharacterDie(Character _character)
    {
        if (stageTargets == null || isFinished || !_character.IsZombie())
        {
            return;
        }
        stageKill++;
        // The index stays in range: once stageCleared reaches the array length, isFinished is set
        // and the early return stops further counting.
        if (stageKill >= stageTargets[stageCleared])
        {
            stageKill = 0;
            stageCleared++;
            isFinished = stageCleared >= stageTargets.Length;
        }
    }

    protected override void Update()
    {
        base.Update();
        BattleScene scene = BattleScene.Instance;
        if (stageTargets == null)
        {
            // With no stage targets, this instance mirrors the scene's segment objective, acting
            // as a main objective.
            isFinished = scene.quest.objectives_stage.isFinished;
            return;
        }
        Character hero = scene.hero;
        if (hero == null)
        {
            return;
        }
        // Example: cameraRangeX {0,20,40,60} and stageCleared 1 give last 2, so the hero is held
        // to x 0..40. Min keeps the index inside the array after every range is cleared.
        int last = Mathf.Min(stageCleared + 1, cameraRangeX.Length - 1);
        hero.moveRange = new Rect(cameraRangeX[0], hero.moveRange.y, cameraRangeX[last] - cameraRangeX[0], hero.moveRange.height);
        if (scene.currHeroStage < stageCleared && hero.transform.position.x >= cameraRangeX[scene.currHeroStage + 1])
        {
            scene.currHeroStage++;
            // Stays false for one second after the hero enters a new range; the invoked
            // SpawnDelayTimeOut sets it back.
            spawnDelayTimeOut = false;
            Invoke("SpawnDelayTimeOut", 1f);
        }
    }

    void SpawnDelayTimeOut()
    {
        spawnDelayTimeOut = true;
    }
}
