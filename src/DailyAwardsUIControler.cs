using System;
using System.Collections.Generic;

/// <summary>
/// 每日签到界面。档位 0 人人可领，档位 1、2 在对应 VIP 有剩余天数时可领；每档每天一次，
/// 领取记录（Pref_Key.DailyAward_HasReceived）每天零点清空。
/// </summary>
public class DailyAwardsUIControler : BaseWin
{
    private const string RefreshKey = "DailyAward_RefreshTime";

    public override void OnEnable()
    {
        throw new NotImplementedException("issue 6");
    }

    /// <summary>
    /// 该档今天还能领
    /// </summary>
    public static bool CanReceive(int _tier)
    {
        RefreshDay();
        if (!IsOpen(_tier) || DailyAwardsControler.Instance.getCurrSlotData(_tier) == null)
        {
            return false;
        }
        Dictionary<int, bool> received = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString());
        if (received == null)
        {
            // 还没有服务器时间、未清过记录时，建一个空记录
            received = new Dictionary<int, bool>();
            GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), received);
        }
        bool isGet;
        received.TryGetValue(_tier, out isGet);
        return !isGet;
    }

    private static bool IsOpen(int _tier)
    {
        if (_tier == 0)
        {
            return true;
        }
        if (_tier == (int)VIPFLAG.VIP1 || _tier == (int)VIPFLAG.VIP2)
        {
            return VipControler.Instance.GetVIPLeft((VIPFLAG)_tier) > 0;
        }
        return false;
    }

    /// <summary>
    /// 过了零点（或从未领过）时把领取记录清空
    /// </summary>
    private static void RefreshDay()
    {
        if (Util.GetTimeRefreshEveryDay(RefreshKey, 0, 0))
        {
            GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), new Dictionary<int, bool>());
        }
    }
}
