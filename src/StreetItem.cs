/*
 * Map node for one level. Init stores the id and refreshes, and each later enable refreshes again,
 * so the stars and the lock follow progress. Clicking an unlocked node asks the parent map UI to
 * show that level's start panel.
 */
using UnityEngine;

/// <summary>
/// 世界地图上的一个关卡点：名字、得星、锁；点开显示该关的开始界面
/// </summary>
public class StreetItem : MonoBehaviour
{
    public int levelId;
    public UILabel nameLabel;
    public UILabel stars;
    public GameObject lockObj;

    public void Init(int _levelId)
    {
        levelId = _levelId;
        Refresh();
    }

    void OnEnable()
    {
        // levelId 0 means Init has not run yet.
        if (levelId != 0)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        nameLabel.text = DataManager.Levels.GetObject(levelId).ZoneId_Index;
        int star = Util.GetCurLevelStarCount(levelId);
        // Example: 2 stars show as ★★☆.
        stars.text = new string('★', star) + new string('☆', 3 - star);
        lockObj.SetActive(IsLock());
    }

    /// <summary>
    /// 普通关通过前一关才开；困难关还要普通关通到 Util.HardlevelOpenLevel
    /// </summary>
    public bool IsLock()
    {
        if (DataManager.Levels.GetObject(levelId).Type == 3)
        {
            // Hard levels (type 3) need normal progress up to Util.HardlevelOpenLevel and open up
            // to one past CurrLevel_Hard.
            return GameRunningData.Instance.CurrLevel < Util.HardlevelOpenLevel || levelId > GameRunningData.Instance.CurrLevel_Hard + 1;
        }
        // Example: CurrLevel 7 unlocks ids up to 8.
        return levelId > GameRunningData.Instance.CurrLevel + 1;
    }

    void OnClick()
    {
        if (!IsLock())
        {
            GetComponentInParent<MapUIControler>().ShowStart(levelId);
        }
    }
}
