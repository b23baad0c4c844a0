/*
 * Rebuilds one row for each Type 2 level on every enable, showing the remaining and default run
 * counts for that level's special type. Start checks the count again when clicked and shows a
 * not-enough-times tip when it is zero or less. Otherwise it stores the level ID, saves, and loads
 * Battle through the loading window.
 */
using UnityEngine;

/// <summary>
/// 特殊关卡（HudType.PanelTJL）：Level.csv 中 Type 为 2 的关卡每关一行：名称、该类型剩余次数/默认次数、开始按钮。
/// 开始如地图的开始界面（设 LevelId，经 Loading 进入 Battle）；没有次数时提示次数不足。
/// </summary>
public class PanelTJLControler : BaseWin
{
    public Transform levelRoot;

    /// <summary>
    /// 一行的模板：Name 名称，Times 次数，Start 开始
    /// </summary>
    public GameObject levelItem;

    public override void OnEnable()
    {
        base.OnEnable();
        levelRoot.DestroyAllChild();
        foreach (LevelData levelData in DataManager.Levels.Objects)
        {
            if (levelData.Type != 2)
            {
                continue;
            }
            // Counts are read per special type, not per level ID.
            int type = Util.GetTJLType(levelData.Id);
            GameObject item = Instantiate(levelItem, levelRoot) as GameObject;
            item.name = levelData.Id.ToString();
            item.SetActive(true);
            item.transform.Find("Name").GetComponent<UILabel>().text = levelData.ZoneId_Index;
            item.transform.Find("Times").GetComponent<UILabel>().text = string.Format(GlobalText.LevelText, GameRunningData.GetTJLTypeCount(type), Util.GetTJLTypeDefaultCount(type));
            // The delegate captures this pass's levelData, so each Start button starts the level
            // of its own row.
            EventDelegate.Add(item.transform.Find("Start").GetComponent<UIButton>().onClick, delegate ()
            {
                StartLevel(levelData);
            });
        }
    }

    private void StartLevel(LevelData _levelData)
    {
        if (GameRunningData.GetTJLTypeCount(Util.GetTJLType(_levelData.Id)) <= 0)
        {
            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin).ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        GameRunningData.Instance.LevelId = _levelData.Id;
        GameRunningData.Save();
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
    }
}
