/*
 * Plays one guide zone step by step. StartGuideZoneByID finds the zone's data row and its
 * "Guide"+ZoneId child, then shows the first step. ShowGuideOver ends the current step and shows
 * the next, or finishes the guide. SkipGuide ends the current step and finishes at once.
 * FinishGuide clears currGuide and records the zone. Update then closes the window once no guide
 * is running and any street step has destroyed itself.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 新手引导界面（HudType.PanelGuide）。引导区 ZoneId 的各步是子物体 "Guide"+ZoneId 下按顺序的子物体；
/// 一步结束（ShowGuideOver）显示下一步，全部结束或跳过后记入 FinishedGuideZoneID 并关闭。
/// </summary>
public class GuideUIControler : BaseWin
{
    /// <summary>
    /// 正在进行的引导，没有为 null
    /// </summary>
    public GuideData currGuide = null;

    Transform mZone;
    int mStep;
    /// <summary>
    /// 正在还原战斗场景的街道引导，还原完（自毁）后才关闭界面
    /// </summary>
    GuideStreetControler mStreet;

    /// <summary>
    /// 开始某引导区的引导，开始了返回 true
    /// </summary>
    public bool StartGuideZoneByID(int _zoneId)
    {
        // Find returns the first matching row. If several rows share a ZoneId, only the first is
        // used.
        currGuide = DataManager.GuideDatas.Objects.Find(data => data.ZoneId == _zoneId);
        mZone = transform.FindChild("Guide" + _zoneId);
        // If either the row or the child is missing, the window closes straight away and the call
        // returns false.
        if (currGuide == null || mZone == null)
        {
            currGuide = null;
            CloseOwn();
            return false;
        }
        mZone.gameObject.SetActive(true);
        mStep = 0;
        ShowStep();
        return true;
    }

    void ShowStep()
    {
        GameObject step = mZone.GetChild(mStep).gameObject;
        step.SetActive(true);
        GuideStreetControler street = step.GetComponent<GuideStreetControler>();
        if (street != null)
        {
            street.Guide_Enable(currGuide.Id);
        }
    }

    void EndStep()
    {
        GameObject step = mZone.GetChild(mStep).gameObject;
        GuideStreetControler street = step.GetComponent<GuideStreetControler>();
        if (street != null)
        {
            // 街道引导自己还原场景后销毁
            mStreet = street;
            street.Guide_Disable();
        }
        else
        {
            step.SetActive(false);
        }
    }

    /// <summary>
    /// 当前一步结束，进入下一步
    /// </summary>
    public void ShowGuideOver()
    {
        if (currGuide == null)
        {
            return;
        }
        EndStep();
        mStep++;
        // For example, with three child steps, the third ShowGuideOver call raises mStep to 3 and
        // the guide finishes.
        if (mStep < mZone.childCount)
        {
            ShowStep();
        }
        else
        {
            FinishGuide();
        }
    }

    public void SkipGuide()
    {
        if (currGuide == null)
        {
            return;
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GUIDE_SKIP.ToString());
        EndStep();
        FinishGuide();
    }

    void FinishGuide()
    {
        GuideData guide = currGuide;
        // currGuide is cleared first, so later ShowGuideOver or SkipGuide calls return early and
        // Update can close the window.
        currGuide = null;
        GameRunningData.Instance.FinishedGuideZoneID.Add(guide.ZoneId);
        GameRunningData.Save();
        // 通关引导代替了结算界面的延时打开，结束后打开结算
        if (guide.LevelEnd != -100)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_COMPLETE.ToString());
        }
    }

    void Update()
    {
        // This also holds before any guide has started, so a window opened without
        // StartGuideZoneByID closes on its first Update.
        if (currGuide == null && mStreet == null)
        {
            if (mZone != null)
            {
                mZone.gameObject.SetActive(false);
            }
            CloseOwn();
        }
    }
}
