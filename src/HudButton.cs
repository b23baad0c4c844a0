/*
 * Makes a UI button that opens a HUD panel only once the player has passed a required stage and
 * player level, and shows lock or unlock markers to match. OnEnable reads the unlock stage for
 * hudType from the HUD table, then sets the Lock and UnLock objects from lockFlag. When LockHide
 * is set, it also schedules HideSelf to turn the button edge-on while locked. A click or a press
 * reaches MyTrigger, depending on pressTrigger. MyTrigger drops repeated clicks using a timestamp
 * shared on GameUIControler.m_pIns, shows a tip while still locked, and otherwise opens the panel
 * and runs the onClick delegates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;

/// <summary>
/// Hud打开按钮
/// </summary>
public class HudButton : MonoBehaviour
{
	//前一个模块
	public HudType lastHud = HudType.None;
	
	//打开类型
	public HudType hudType = HudType.None;
	
	//锁标记
	public GameObject Lock;
	public GameObject UnLock;

    //解锁关卡
    public int openLevel = 0;

    /// <summary>
    /// Required player level, read from the Player_Level save key, which defaults to 1; a value of
    /// zero or less turns this check off.
    /// </summary>
    public int openHeroLevel = 0;

    public bool LockHide = false;

    /// <summary>
    /// 是否打开模块
    /// </summary>
    public bool openHud = true;

    /// <summary>
    /// True while either requirement is unmet; a limit of zero or less is ignored. Example:
    /// openLevel 5 with CurrLevel 3 gives true whatever the player level is.
    /// </summary>
    public bool lockFlag
    {
        get
        {
            int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
            return ((openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel) || (openHeroLevel > 0 && playerLevel < openHeroLevel));
        }
    }

    void OnEnable()
    {
        // Replaces any openLevel set in the Inspector with the table's value for this hudType, so
        // lockFlag and MyTrigger both use the table value.
        openLevel = DataManager.HudCsvDatas.GetObject(hudType.ToString()).OpenLevel;

        if (Lock != null)
        {
            Lock.gameObject.SetActive(lockFlag);
        }
        if (UnLock != null)
        {
            UnLock.gameObject.SetActive(!lockFlag);
        }
        if (LockHide)
        {
            // Calls HideSelf by name after 0.05 seconds, so the method must keep that exact name.
            Invoke("HideSelf", 0.05f);
        }
    }
    void HideSelf()
    {
        if (lockFlag)
        {
            // A 90-degree turn about X puts the button edge-on, hiding it while its GameObject
            // stays active.
            transform.localEulerAngles = new Vector3(90, 0, 0);
        }
        else
        {
            transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// 单击后是否自动生成通知
    /// </summary>
    public bool pressTrigger = false;
	
	/// <summary>
	/// 通知模块需要的事件
	/// </summary>
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public virtual void  OnClick()
	{
		// When pressTrigger is set, the press-down handler triggers instead, so each tap fires
		// MyTrigger only once.
		if (!pressTrigger) 
		{
			MyTrigger();
		}
	}

    public virtual void OnPress(bool isDown)
    {
        if (isDown && pressTrigger)
        {
            MyTrigger();
        }
    }

	/// <summary>
	/// 广播进入模块
	/// </summary>
	public virtual void MyTrigger()
	{
        if (GameUIControler.m_pIns != null)
        {
            // Drops clicks that come within 0.7 seconds of the last accepted one. The timestamp
            // lives on the shared controller, so the gate covers all HudButtons together. Real
            // time is used, so time scale does not affect it.
            if (Time.realtimeSinceStartup - GameUIControler.m_pIns.hudButtonTime < 0.7f)
            {
                return;
            }
            GameUIControler.m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }

		AudioManager.PlaySound (AudioManager.SelectFilePath);

        int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        // Same two checks as lockFlag, tested separately so each failure shows its own tip; the
        // stage check wins when both fail.
        if (openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel)
        {
            //开启失败提示
            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(String.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(openLevel).ZoneId_Index));
            // Returning here also skips the onClick delegates.
            return;
        }
        else if (openHeroLevel > 0 && playerLevel < openHeroLevel)
        {
            //开启失败提示
            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(String.Format(GlobalText.UnLockTips2, openHeroLevel));
            return;
        }
        else
        {
            if (openHud)
            {
                // On iOS the endless panel first shows a dialog while RankTip is unsaved. Its
                // confirm action stores RankTip as true and opens the panel, so later clicks open
                // it directly.
                if (hudType == HudType.PanelEndLess && ALBERIXManager.sharedInstance.MobileType == ALBERIXManager.Mobile_Type.IOS)
                {
                    bool isOpenedRank = GameRunningData.LoadData(Pref_Key.RankTip.ToString(), false);
                    if (!isOpenedRank)
                    {
                        ((DialogUIControl)HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin).ShowTipDialog(GlobalText.DialogTitleTip, GlobalText.DialogTip1, GlobalText.DialogOk, GlobalText.DialogClose,
                         () => { GameRunningData.SaveData(Pref_Key.RankTip.ToString(), true); HudManager.Instance.OpenHud(hudType, true, lastHud); });
                    }
                    else
                    {
                        HudManager.Instance.OpenHud(hudType, true, lastHud);
                    }
                }
                else
                {
                    HudManager.Instance.OpenHud(hudType, true, lastHud);
                }
            }
        }
        //定制trigger行为
        EventDelegate.Execute(onClick);
	}
}
