using UnityEngine;

/// <summary>
/// 无尽模式的分段，levelData 为当前层的关卡数据（DamageScale 等）
/// </summary>
public class QuestObjective_StageForEndless : QuestObjective_Stage
{
    public LevelData levelData;

    public override void Init(int[] _stageTargets, int[] _cameraRangeX, float _portalDistance)
    {
        base.Init(_stageTargets, _cameraRangeX, _portalDistance);
        levelData = BattleScene.Instance.levelData;
    }
}
