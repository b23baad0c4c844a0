/*
 * Builds the normal and hard zone lists from the level table once, the first time the map is
 * enabled. On every enable it then hides the start view, shows the hard-page lock while CurrLevel
 * is below the unlock level, and opens the normal page. Opening a page scrolls to the zone of
 * level CurrLevel + 1, or CurrLevel_Hard + 1 on the hard page. Picking a level fills the start
 * view; starting stores the level ID, saves, and loads Battle through the loading window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界地图（HudType.PanelMap）：普通、困难两页，每页按 Level.csv 的区域（ZoneId_Index 的前一段）建 ZoneItem。
/// 点关卡显示开始界面：任务、试用唯峰、开始按钮（设 LevelId，经 Loading 进入 Battle）。
/// </summary>
public class MapUIControler : BaseWin
{
    public Transform normalRoot;
    public Transform hardRoot;
    public GameObject hardLock;
    public GameObject startView;
    public UILabel startTitle;
    public QuestUI questUI;
    public ShiYongWFZ shiYongWFZ;

    LevelData m_LevelData;

    public override void OnEnable()
    {
        base.OnEnable();
        // An empty normal root means the zones were never built; later enables reuse the items
        // already there.
        if (normalRoot.childCount == 0)
        {
            BuildZones(normalRoot, Level_Type.Level_normal);
            BuildZones(hardRoot, Level_Type.Level_hard);
        }
        startView.SetActive(false);
        hardLock.SetActive(GameRunningData.Instance.CurrLevel < Util.HardlevelOpenLevel);
        ShowNormal();
    }

    void BuildZones(Transform _root, Level_Type _levelType)
    {
        // Rows with table Type 1 go to the normal page and rows with Type 3 to the hard page.
        // Other types are skipped, and so are rows whose zone is below 1. The SortedDictionary
        // attaches the zones in ascending order.
        int type = _levelType == Level_Type.Level_hard ? 3 : 1;
        SortedDictionary<int, List<LevelData>> zones = new SortedDictionary<int, List<LevelData>>();
        foreach (LevelData data in DataManager.Levels.Objects)
        {
            if (data.Type != type || ZoneOf(data) < 1)
            {
                continue;
            }
            int zoneId = ZoneOf(data);
            if (!zones.ContainsKey(zoneId))
            {
                zones[zoneId] = new List<LevelData>();
            }
            zones[zoneId].Add(data);
        }
        foreach (KeyValuePair<int, List<LevelData>> zone in zones)
        {
            ZoneItem item = new GameObject().AddComponent<ZoneItem>();
            _root.AttachChild(item.transform);
            item.Init(zone.Key, zone.Value, _levelType);
        }
    }

    static int ZoneOf(LevelData _data)
    {
        // Takes the number before the first '-', e.g. "3-2" gives zone 3; int.Parse throws if that
        // part isn't an integer.
        return int.Parse(_data.ZoneId_Index.Split('-')[0]);
    }

    /// <summary>
    /// 显示一页，并滚到将要打的关所在的区域
    /// </summary>
    void ShowPage(Transform _root, int _nextLevel)
    {
        normalRoot.gameObject.SetActive(_root == normalRoot);
        hardRoot.gameObject.SetActive(_root == hardRoot);
        LevelData next = DataManager.Levels.GetObject(_nextLevel);
        // Looks for the child named with the zone number; if the next level isn't in the table or
        // no child has that name, the page shows without scrolling.
        Transform zone = next != null ? _root.FindChild(ZoneOf(next).ToString()) : null;
        if (zone != null)
        {
            zone.GetComponent<ZoneItem>().ScrollToThis();
        }
    }

    public void ShowNormal()
    {
        ShowPage(normalRoot, GameRunningData.Instance.CurrLevel + 1);
    }

    public void ShowHard()
    {
        if (hardLock.activeSelf)
        {
            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(Util.HardlevelOpenLevel).ZoneId_Index));
            return;
        }
        ShowPage(hardRoot, GameRunningData.Instance.CurrLevel_Hard + 1);
    }

    /// <summary>
    /// 关卡的开始界面
    /// </summary>
    public void ShowStart(int _levelId)
    {
        m_LevelData = DataManager.Levels.GetObject(_levelId);
        startView.SetActive(true);
        startTitle.text = m_LevelData.ZoneId_Index;
        questUI.InitData(m_LevelData);
        shiYongWFZ.InitData(m_LevelData);
    }

    public void CloseStart()
    {
        startView.SetActive(false);
    }

    public void StartLevel()
    {
        // Needs ShowStart to have run first; the save happens before the scene load, so the chosen
        // level ID is stored before the scene changes.
        GameRunningData.Instance.LevelId = m_LevelData.Id;
        GameRunningData.Save();
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
    }
}
