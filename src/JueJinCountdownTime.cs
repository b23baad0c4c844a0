/*
 * Counts down a timed task on a UILabel. RefreshData sets the end time in seconds and ticks at
 * once. Update runs a one-second timer on unscaled time. Each tick works out the remaining seconds
 * from the server clock, writes them to the label and broadcasts. Reaching zero sets m_OverTime to
 * 0, and Update stops ticking.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 掘金倒计时：挂在显示剩余时间的 UILabel 上，每秒更新它并广播 REFRESH_JUEJIN_TIME，到时间后停。
/// </summary>
public class JueJinCountdownTime : MonoBehaviour
{
    private long m_OverTime = 0;
    private float m_NextTick = 0f;

    /// <summary>
    /// 开始时间与时长（秒）
    /// </summary>
    public void RefreshData(long _startTime, long _totalTime)
    {
        m_OverTime = _startTime + _totalTime;
        m_NextTick = 0f;
        Tick();
    }

    void Update()
    {
        if (m_OverTime == 0)
        {
            return;
        }
        // Unscaled time keeps the countdown running while the time scale is 0.
        m_NextTick -= Time.unscaledDeltaTime;
        if (m_NextTick <= 0f)
        {
            Tick();
        }
    }

    private void Tick()
    {
        m_NextTick = 1f;
        // The server time is in milliseconds and is divided into seconds. For example, a start of
        // 1000 with a total of 3600, at 2000 seconds, leaves 2600.
        long left = m_OverTime - DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000;
        if (left <= 0)
        {
            left = 0;
            m_OverTime = 0;
        }
        GetComponent<UILabel>().text = Util.ToTimeMinutes((int)left, true);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_JUEJIN_TIME.ToString());
    }
}
