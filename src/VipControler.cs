/*
 * Lazily created singleton that stores the remaining VIP days and a last-checked date for each
 * flag. GetVIPLeft deducts on read: on a new date it subtracts the calendar days passed, saves the
 * result and stamps today.
 */
using System;

/// <summary>
/// VIP 剩余天数。每种 VIP 存剩余天数（GetSaveKey）和最近一次扣减的日期（yyyyMMdd），
/// 读取时按过去的天数扣减。
/// </summary>
public class VipControler
{
    private static VipControler m_pIns = null;
    public static VipControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new VipControler();
            }
            return m_pIns;
        }
    }

    /// <summary>
    /// 剩余天数的存档键
    /// </summary>
    public string GetSaveKey(VIPFLAG _flag)
    {
        return "VIPLeft_" + _flag.ToString();
    }

    private string GetDayKey(VIPFLAG _flag)
    {
        return GetSaveKey(_flag) + "_Day";
    }

    /// <summary>
    /// 剩余天数，0 为没有
    /// </summary>
    public int GetVIPLeft(VIPFLAG _flag)
    {
        int left = GameRunningData.LoadData(GetSaveKey(_flag), 0);
        int today = Util.GetCurrentTime();
        int lastDay = GameRunningData.LoadData(GetDayKey(_flag), 0);
        if (lastDay != today)
        {
            // A first check (lastDay 0) or an expired VIP only records today's date.
            if (lastDay != 0 && left > 0)
            {
                // Example: 5 days left and three days since the last stamp leave 2. A clock set
                // back gives a negative passed value, which is clamped to 0, so no days are added.
                int passed = (ToDate(today) - ToDate(lastDay)).Days;
                left = Math.Max(0, left - Math.Max(0, passed));
                GameRunningData.SaveData(GetSaveKey(_flag), left);
            }
            GameRunningData.SaveData(GetDayKey(_flag), today);
        }
        return left;
    }

    /// <summary>
    /// yyyyMMdd 的整数转日期
    /// </summary>
    private static DateTime ToDate(int _day)
    {
        // Splits yyyyMMdd by division: the year is /10000, the month /100 % 100, and the day %
        // 100.
        return new DateTime(_day / 10000, _day / 100 % 100, _day % 100);
    }
}
