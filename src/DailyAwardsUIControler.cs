/*
 * Shows one row per reward tier and lets the player claim each open tier once per day. OnEnable
 * subscribes to the shared button event and redraws, and OnDisable unsubscribes, so clicks are
 * handled only while the window is active. A click in group 15 runs CanReceive, which needs three
 * things: the tier is open, a current reward row exists and the saved flag is unset. A successful
 * claim goes through DailyAwardsControler and then redraws. Any other case opens the dialog preset
 * ShowDailyAward(false).
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日签到界面。档位 0 人人可领，档位 1、2 在对应 VIP 有剩余天数时可领；每档每天一次，
/// 领取记录（Pref_Key.DailyAward_HasReceived）由每日刷新（GameUIControler）清空。
/// 每档一行：今天的奖励，状态 Get（领取按钮：MainButton 组 15，按钮号为档位）、Got、Lock。
/// </summary>
public class DailyAwardsUIControler : BaseWin
{
    /// <summary>
    /// These are parallel arrays indexed by tier. RefreshUI loops over awards.Length, so states
    /// needs at least as many entries.
    /// </summary>
    public ItemUIShow[] awards;
    public Transform[] states;

    public override void OnEnable()
    {
        MainButton.OnGroupButtonClick += OnButtonClick;
        RefreshUI();
    }

    public override void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        // Every MainButton group raises the same static event; only group 15 is for this window,
        // and `which` is the tier number.
        if (Group != 15)
        {
            return;
        }
        if (CanReceive(which))
        {
            DailyAwardsControler.Instance.getDaily(which);
            RefreshUI();
        }
        else
        {
            (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowDailyAward(false);
        }
    }

    void RefreshUI()
    {
        for (int i = 0; i < awards.Length; i++)
        {
            bool isGet = HasReceived(i);
            // 领过后天数已前进，显示刚领的那天
            awards[i].Init(isGet ? DailyAwardsControler.Instance.getLastSlotData(i) : DailyAwardsControler.Instance.getCurrSlotData(i));
            states[i].SetChildActive(isGet ? "Got" : (IsOpen(i) ? "Get" : "Lock"));
        }
    }

    /// <summary>
    /// 该档今天还能领
    /// </summary>
    public static bool CanReceive(int _tier)
    {
        return IsOpen(_tier) && DailyAwardsControler.Instance.getCurrSlotData(_tier) != null && !HasReceived(_tier);
    }

    private static bool HasReceived(int _tier)
    {
        // The flags are read from storage on every call, so a clear made by the daily refresh
        // shows up at once. A missing save, or a tier with no entry, counts as not received.
        Dictionary<int, bool> received = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString());
        bool isGet = false;
        if (received != null)
        {
            received.TryGetValue(_tier, out isGet);
        }
        return isGet;
    }

    private static bool IsOpen(int _tier)
    {
        if (_tier == 0)
        {
            return true;
        }
        // The tier number is compared with the VIPFLAG values and cast to VIPFLAG for the
        // days-left query. A matching tier opens only while its VIP has days left, and any other
        // nonzero tier is always locked.
        if (_tier == (int)VIPFLAG.VIP1 || _tier == (int)VIPFLAG.VIP2)
        {
            return VipControler.Instance.GetVIPLeft((VIPFLAG)_tier) > 0;
        }
        return false;
    }
}
