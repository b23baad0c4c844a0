/*
 * Fills the quest label from the level's objective type. Each known type selects its format text,
 * and the level's objective target and param fill {0} and {1}.
 */
using UnityEngine;

/// <summary>
/// 本关任务说明（暂停界面、关卡开始界面）
/// </summary>
public class QuestUI : MonoBehaviour
{
    public LevelData levelData;
    public UILabel questLabel;

    public void InitData(LevelData _levelData)
    {
        levelData = _levelData;
        // An unknown type keeps this empty format, so the label ends up empty.
        string text = string.Empty;
        switch (levelData.QuestObjectiveType)
        {
            case "Boss":
                text = GlobalText.QuestText_Boss;
                break;
            case "Survive":
                text = GlobalText.QuestText_Survive;
                break;
            case "Escape":
                text = GlobalText.QuestText_Escape;
                break;
            case "Gold":
                text = GlobalText.QuestText_Gold;
                break;
            case "EndLess":
                text = GlobalText.QuestText_EndLess;
                break;
            case "Stage":
                text = GlobalText.QuestText_Stage;
                break;
        }
        questLabel.text = string.Format(text, levelData.QuestObjectiveTarget, levelData.QuestObjectiveParam);
    }
}
