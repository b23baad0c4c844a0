/*
 * Runs the main city's UI. Awake stores the static instance, resets the time scale to 1 and runs
 * the once-a-day reset, so the reset always happens before Start and before any button handler.
 * Start asks the server for mail for a registered player only when no mail has been cached yet.
 * The reply is stored on ServerLogic and a broadcast tells the main screen to recount its prompts.
 * Each Invoke handler opens a panel through HudManager, closing Level_PanelMain and setting it as
 * the panel that comes back when the new one closes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主城（Level 场景）的 UI 控制，挂在 "UI Root" 上，与 HudManager 同在。
/// </summary>
public class GameUIControler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and never cleared here. SetTitle checks it for null, so calls made outside the
    /// main city do nothing.
    /// </summary>
    public static GameUIControler m_pIns = null;

    /// <summary>
    /// 上次每日刷新的时间（秒）
    /// </summary>
    private const string RefreshDayKey = "RefreshEveryDay";

    /// <summary>
    /// 顶栏标题（可不设）
    /// </summary>
    public UILabel title;

    /// <summary>
    /// 本次进入主城是否已弹过每日奖励
    /// </summary>
    public bool dailyAwardsIsShow = false;

    /// <summary>
    /// 本次进入主城是否已弹过开场礼包
    /// </summary>
    public bool mainGiftIsShow = false;

    /// <summary>
    /// 是否在引导中
    /// </summary>
    public bool guideFlag = false;

    /// <summary>
    /// 上次 HudButton 生效的时间（所有 HudButton 共用的防连点）
    /// </summary>
    public float hudButtonTime = 0f;

    /// <summary>
    /// 英雄界面要显示的类型：100 英雄，200 伙伴
    /// </summary>
    public int heroType = ZombieType.CommonHero;

    void Awake()
    {
        m_pIns = this;
        // Puts the main city back at normal speed, whatever time scale was set before it loaded.
        TimeManager.SetTimeScale(1f);
        RefreshEveryDay();
    }

    /// <summary>
    /// 每天第一次进主城：清签到记录，转盘 5 次，登录天数加一，清每日任务，特殊关卡次数恢复
    /// </summary>
    private void RefreshEveryDay()
    {
        // The body runs only when the helper reports that a new day has begun for this key.
        // Otherwise every saved value is left as it is.
        if (Util.GetTimeRefreshEveryDay(RefreshDayKey, 0, 0))
        {
            // Saving an empty map makes every daily-award day read as unclaimed.
            GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), new Dictionary<int, bool>());
            GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), 5);
            // LoginDay is read with a default of 0, so the first refresh ever stores 1.
            GameRunningData.SaveData(Pref_Key.LoginDay.ToString(), GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 0) + 1);
            MedalControler.ClearDailyTask();
            GameRunningData.ResetTJLTypeCount();
        }
    }

    void Start()
    {
        // 已注册的玩家进主城时取一次邮件，主界面的邮件提示据此计数
        if (UserAccount.Instance.IsRegisted && string.IsNullOrEmpty(ServerLogic.Instance.serviceMailData))
        {
            // The check on serviceMailData limits the fetch to once while the cache holds a value.
            // The reply is handled in OnMailLst.
            ServerLogic.Instance.GetMailLst(UserAccount.Instance.UID, OnMailLst, null, false);
        }
    }

    private void OnMailLst(string _param)
    {
        // Caches the raw reply, so the check in Start skips the fetch the next time the main city
        // is entered.
        ServerLogic.Instance.serviceMailData = _param;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
    }

    public static void SetTitle(string _title)
    {
        if (m_pIns != null && m_pIns.title != null)
        {
            m_pIns.title.text = _title;
        }
    }

    /// <summary>
    /// 从主界面打开一个界面，关闭时回到主界面
    /// </summary>
    private void OpenFromMain(HudType _hudType)
    {
        // With closeLast set to true, the main panel is hidden first. Passing it as lastHud lets
        // CloseOwn on the new panel show it again.
        HudManager.Instance.OpenHud(_hudType, true, HudType.Level_PanelMain);
    }

    public void InvokeOpenWeapon()
    {
        OpenFromMain(HudType.PanelWeapon);
    }

    public void InvokeOpenToHero()
    {
        // heroType is set before the panel opens, so the hero panel reads the new value. For
        // example, InvokeOpenToPartner leaves 200 here.
        heroType = ZombieType.CommonHero;
        OpenFromMain(HudType.PanelHero);
    }

    public void InvokeOpenToPartner()
    {
        heroType = ZombieType.CommonPartner;
        OpenFromMain(HudType.PanelHero);
    }

    public void InvokeOpenJueJin()
    {
        OpenFromMain(HudType.PanelJueJin);
    }

    public void InvokeOpenVIP()
    {
        OpenFromMain(HudType.PanelVIP);
    }

    public void InvokeOpenTJL(int _tjlIndex)
    {
        OpenFromMain(HudType.PanelTJL);
    }

    public void InvokeOpenShopGem()
    {
        OpenFromMain(HudType.PanelShop);
    }

    public void InvokeOpenShopWeapon()
    {
        OpenFromMain(HudType.PanelShop);
    }

    public void InvokeOpenShopFragment()
    {
        OpenFromMain(HudType.PanelShop);
    }
}
