/*
 * Reuses the segment logic as one floor. When every segment is cleared it resets the count, tells
 * the endless objective to StageUp, and starts the next floor. StartFloor picks the level row
 * offset from the endless entry row by the floor number, capped by the count of type-4 rows, and
 * adds a CharacterSpawner for each spawner row of that level.
 */
using UnityEngine;

/// <summary>
/// 无尽模式的分段：每层一段，杀够即爬上一层再重新计数。levelData 为当前层的关卡行（DamageScale 等）：
/// 无尽入口行之后的第 currStage 行（Type 4），超过表尾用最后一行；每层按它的刷怪表刷怪。
/// </summary>
public class QuestObjective_StageForEndless : QuestObjective_Stage
{
    public LevelData levelData;

    public override void Init(int[] _stageTargets, int[] _cameraRangeX, float _portalDistance)
    {
        base.Init(_stageTargets, _cameraRangeX, _portalDistance);
        StartFloor();
    }

    protected override void Update()
    {
        base.Update();
        // isFinished is reset because the base set it on the last segment's kill; the isComplete
        // check stops floors advancing once the battle has ended.
        if (stageTargets != null && stageCleared >= stageTargets.Length && !BattleScene.Instance.isComplete)
        {
            stageCleared = 0;
            isFinished = false;
            (BattleScene.Instance.quest.objectives as QuestObjective_EndLess).StageUp();
            StartFloor();
        }
    }

    void StartFloor()
    {
        BattleScene scene = BattleScene.Instance;
        int floor = (scene.quest.objectives as QuestObjective_EndLess).currStage;
        // Example: 5 type-4 rows give last 4, so floor 7 uses the entry row Id + 4.
        int last = DataManager.Levels.Objects.FindAll(_data => _data.Type == 4).Count - 1;
        levelData = DataManager.Levels.GetObject(scene.levelData.Id + Mathf.Min(floor, last));
        foreach (LevelSpawnerData data in DataManager.GetLevelSpawners(levelData.Id).Objects)
        {
            CharacterSpawner spawner = gameObject.AddComponent<CharacterSpawner>();
            spawner.parent = scene.enemiesRoot;
            spawner.data = data;
        }
    }
}
