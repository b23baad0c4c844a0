using UnityEngine;

/// <summary>
/// 暂停界面上的本关任务
/// </summary>
public class QuestUI : MonoBehaviour
{
    public LevelData levelData;

    public void InitData(LevelData _levelData)
    {
        levelData = _levelData;
    }
}
