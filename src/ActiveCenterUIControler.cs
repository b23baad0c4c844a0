/*
 * Builds a horizontally paged list of activities from the server's activity-center reply and lets
 * the player move through it with arrows or by dragging. On enable it subscribes to web-view
 * callbacks and loads the reply, from ServerLogic's cache when present and otherwise by request.
 * The success handler caches the reply, rebuilds one pooled page per activity plus one extra page,
 * and hooks UICenterOnChild so that each centering updates currZoneID, the tip child and the
 * arrows. Pages are named by their index, and that name is the only link from a centered object
 * back to its zone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Active center.
/// </summary>
public class ActiveCenterUIControler : BaseWin
{

    public Transform activityRoot;
    public List<ActiveCenterBean> activitys;
    /// <summary>
    /// Added on the first load and reused afterwards; its onCenter callback drives currZoneID.
    /// </summary>
    private UICenterOnChild centerChild;
    /// <summary>
    /// Index of the centered page, from 0 to activitys.Count, where Count is the extra page after
    /// the activities.
    /// </summary>
    public int currZoneID;

    public Transform Tips;
    public Transform leftButton;
    public Transform rightButton;

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(string.Empty);
        // The same message name and handler are released in OnDisable, so the two calls must be
        // changed together.
        Broadcast.BroadcastMsg.Instance.AddListener<string>(MSG_HUD.WEBVIEW_CALLBACK.ToString(), WebViewCallBack);
        CollectInfoManager.OrdinaryEvent("OpenActive", false);
        RefreshActive();
    }

    private void RefreshActive()
    {
        // An empty cache sends a request; a cached reply is reused without any network call.
        if (string.IsNullOrEmpty(ServerLogic.Instance.serviceActiveData))
        {
            ServerLogic.Instance.GetActivityCenterInfo(activityCenterSuccess, activityCenterFail, false);
        }
        else
        {
            activityCenterSuccess(ServerLogic.Instance.serviceActiveData);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<string>(MSG_HUD.WEBVIEW_CALLBACK.ToString(), WebViewCallBack);
    }

    public void WebViewCallBack(string tContent)
    {
        // Only "1" and "4" act, and any other content is ignored. Each branch compares the current
        // level with the target panel's OpenLevel from the HUD table, and closes this window
        // before opening the target with Level_PanelMain.
        if (string.IsNullOrEmpty(tContent)) return;
        if (tContent.Equals("1"))
        {
            if (GameRunningData.Instance.CurrLevel < DataManager.HudCsvDatas.GetObject(HudType.PanelBig_Wheel.ToString()).OpenLevel)
            {
                SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                dialog.ShowTips(GlobalText.BigWheelNotOpened);
            }
            else
            {
                CloseOwn();
                HudManager.Instance.OpenHud(HudType.PanelBig_Wheel, true, HudType.Level_PanelMain);
            }
        }
        else if (tContent.Equals("4"))
        {
            if (GameRunningData.Instance.CurrLevel < DataManager.HudCsvDatas.GetObject(HudType.PanelEndLess.ToString()).OpenLevel)
            {
                SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                dialog.ShowTips(GlobalText.EndlessNotOpened);
            }
            else
            {
                CloseOwn();
                HudManager.Instance.OpenHud(HudType.PanelEndLess, true, HudType.Level_PanelMain);
            }
        }
    }

    private void activityCenterSuccess(string _param)
    {
        // Cached first, so reopening the window goes through RefreshActive without a request.
        ServerLogic.Instance.serviceActiveData = _param;
        activitys = JsonUtil.GetActiveCenterData(_param);
        // Cleared before the rebuild so a repeated call does not stack duplicate pages.
        activityRoot.DestroyAllChild();
        for (int i = 0; i < activitys.Count; i++)
        {
            Transform trans = PoolManager.Instance.BorrowResource(PoolManager.ActivityScrollViewFilePath).transform;
            activityRoot.AttachChild(trans, true);
            ActiveCenterItem item = trans.GetComponent<ActiveCenterItem>();
            item.InitData(activitys[i]);
            // Pages sit 500 units apart. With three activities they are at x 0, 500 and 1000,
            // named "0" to "2", and the extra page lands at 1500, named "3".
            trans.localPosition = new Vector3(500 * i, 0, 0);
            trans.name = i.ToString();
        }
        Transform divider = PoolManager.Instance.BorrowResource(PoolManager.Activity2ScrollViewFilePath).transform;
        activityRoot.AttachChild(divider, true);
        divider.localPosition = new Vector3(500 * activitys.Count, 0, 0);
        divider.name = activitys.Count.ToString();
        // AddMissingComponent reuses an existing UICenterOnChild on later loads, and the callback
        // is reassigned each time.
        centerChild = NGUITools.AddMissingComponent<UICenterOnChild>(activityRoot.gameObject);
        centerChild.onCenter = OnCenterCallback;
        centerChild.springStrength = 5f;
    }

    private void activityCenterFail(string _param)
    {
        DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        // The failure dialog is given CloseOwn as its callback.
        dialog.ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
    }

    /// <summary>
    /// Pages for center.
    /// </summary>
    /// <param name="centeredObject">Centered object.</param>
    void OnCenterCallback(GameObject centeredObject)
    {
        // int.Parse relies on the index names set during the build, so a centered object with any
        // other name would throw here.
        currZoneID = int.Parse(centeredObject.name);
        Tips.SetChildActive(currZoneID.ToString());
        LeftRightRefresh();
    }

    public void LeftOnClick()
    {
        // Moving past either end does nothing, because ScrollToZone finds no child named -1 or
        // Count + 1.
        ScrollToZone(currZoneID - 1);
    }

    public void RightOnClick()
    {
        ScrollToZone(currZoneID + 1);
    }

    void LeftRightRefresh()
    {
        // The right arrow shows up to the page before the last (the one after the activities). An x
        // scale of -1 mirrors the left arrow sprite, and a scale of zero hides it.
        rightButton.localScale = currZoneID < activitys.Count ? new Vector3(-1, 1, 1) : Vector3.zero;
        leftButton.localScale = currZoneID > 0 ? Vector3.one : Vector3.zero;
    }

    public void ScrollToZone(int zoneID)
    {
        // Finds the page by its index name. ScrollToThis moves the view, and then OnCenterCallback
        // is called directly to update the zone, the tip and the arrows.
        if (activityRoot.FindChild(zoneID.ToString()) != null)
        {
            activityRoot.FindChild(zoneID.ToString()).GetComponent<ActiveCenterItem>().ScrollToThis();
            OnCenterCallback(activityRoot.FindChild(zoneID.ToString()).gameObject);
        }
    }
}
