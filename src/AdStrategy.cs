/*
 * Gates ad requests and forwards them to the IPlatform agent, which the constructor sets to a
 * WinHelper. The constructor also creates a GameObject named EVENT_ENTITY carrying AdsAgent, the
 * receiver that the callback strings name. Rewarded video is limited to MaxCnt plays a day, spaced
 * VideoCD seconds apart. The play count and day index persist in PlayerPrefs, while the cooldown
 * stamp lives only in memory.
 */
using UnityEngine;
using System;
/// <summary>
/// 广告策略，用于控制广告
/// </summary>
public class AdStrategy
{
    public const string EVENT_ENTITY = "AdsAgent";

    static AdStrategy instance = new AdStrategy();
    protected IPlatform agent;
    /// <summary>
    /// 每天广告播放的最大次数
    /// </summary>
    public const int MaxCnt = 10;
    int playCnter;
    /// <summary>
    /// 保存日期，跨天的时候重置播放次数
    /// </summary>
    int dayIndex;

    private static readonly DateTime beginTime = new DateTime(2020, 1, 1);

    public const float VideoCD = 2 * 60f;
    /// <summary>
    /// 视频广告播放冷却计算器
    /// </summary>
    long cdCnter;

    private AdStrategy()
    {
        GameObject entity = new GameObject(EVENT_ENTITY);
        entity.AddComponent<AdsAgent>();

        agent = new WinHelper();

        playCnter = PlayerPrefs.GetInt("PlayCnter", 0);
        // With no saved index the default is today's, so a first launch sees no day change and
        // keeps the loaded count.
        dayIndex = PlayerPrefs.GetInt("DayIndex", (int)DateTime.Now.Subtract(beginTime).TotalDays);
    }

    /// <summary>
    /// 随时调用Tick，因为Update方法回调太频繁
    /// </summary>
    public int Tick()
    {
        // This is the only place a new day is detected, so PlayVideoAd relies on Tick having run
        // to clear yesterday's count.
        DayIndex = (int)DateTime.Now.Subtract(beginTime).TotalDays;
        long ts = (long)DateTime.Now.Subtract(beginTime).TotalSeconds;
        // Returns the seconds left on the cooldown: with cdCnter at 1000 and ts at 1050 this is
        // 120 - 50 = 70, and from ts 1120 on it is 0.
        return Mathf.Max(0, (int)VideoCD - (int)(ts- cdCnter));
    }
    /// <summary>
    /// 每天的time
    /// </summary>
    /// <value>The day index.</value>
    public int DayIndex {
        get { return dayIndex; }
        private set
        {
            // Only a real change saves the index and clears the count, going through PlayCnter so
            // the zero is saved too.
            if (dayIndex != value)
            {
                dayIndex = value;
                PlayerPrefs.SetInt("DayIndex", dayIndex);
                PlayCnter = 0;
            }
        }
    }
    /// <summary>
    /// 播放视频广告的次数
    /// </summary>
    /// <value>The play cnter.</value>
    public int PlayCnter {
        get { return playCnter; }
        private set
        {
            if (playCnter != value)
            {
                playCnter = value;
                PlayerPrefs.SetInt("PlayCnter", playCnter);
            }
        }
    }
    /// <summary>
    /// 播放奖励性广告.不播放返回false,播放成功返回true
    /// </summary>
    /// <returns>Whether the video ad was triggered.</returns>
    public bool PlayVideoAd()
    {
        if (playCnter >= MaxCnt)
        {
            ShowToast("今日广告次数已用完，请明天再继续");
            return false;
        }
        long ts = (long)DateTime.Now.Subtract(beginTime).TotalSeconds;
        // cdCnter starts at 0 each session, so the first play after launch passes this check.
        if (ts - cdCnter < VideoCD)
        {
            ShowToast("广告还没准备好，请稍后再试");
            return false;
        }
        // The count and the stamp are recorded before the agent is called, whatever TriggerAds
        // returns.
        PlayCnter++;
        cdCnter = ts;
        // The data names the AdsAgent object and its callback method, joined by ';'.
        agent.TriggerAds(EVENT_ID.rewardVideo, EVENT_ENTITY + ";Callback4VideoAd", "0");
        return true;
    }

    public const int EachPlayCnt = 3;//每三次游戏记录，观看一个视频
    /// <summary>
    /// Not persisted, so the three-call cycle restarts each session.
    /// </summary>
    int curPlayCnt;
    /// <summary>
    /// 观看视频广告，随机提供道具/金钱奖励
    /// </summary>
    public bool PlayGameRecord() {
        curPlayCnt++;
        // Calls 3, 6, 9 and so on trigger a video; MaxCnt and the cooldown are not checked on this
        // path.
        if (curPlayCnt % EachPlayCnt == 0)
        {
            agent.TriggerAds(EVENT_ID.rewardVideo, EVENT_ENTITY + ";Callback4PlayGame", "0");
            return true;
        }
        return false;
    }

    /// <summary>
    /// 复活确认页面，可以选择看一段视频后复活
    /// </summary>
    public  void ReviveVideoAd() {
        agent.TriggerAds(EVENT_ID.rewardVideo, EVENT_ENTITY + ";Callback4ReviveAd", "0");
    }

    /// <summary>
    /// 显示横幅
    /// </summary>
    public void ShowBannerAd()
    {
        agent.TriggerAds(EVENT_ID.banner, string.Empty, "0");
    }

    /// <summary>
    /// 关闭横幅
    /// </summary>
    public void CloseBannerAd()
    {
        agent.TriggerAds(EVENT_ID.closeBanner, string.Empty, "0");
    }

    /// <summary>
    /// 显示插屏
    /// </summary>
    public void ShowInterstitialAd()
    {
        agent.TriggerAds(EVENT_ID.interstitial, string.Empty, "0");
    }

    /// <summary>
    /// 关闭插屏
    /// </summary>
    public void CloseInterstitialAd()
    {
        agent.TriggerAds(EVENT_ID.closeInterstitial, string.Empty, "0");
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="_msg">Message.</param>
    public void ShowToast(string _msg)
    {
        agent.TriggerAds(EVENT_ID.showToast, _msg, "0");
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public string ExitGame()
    {
        // Returns the agent's reply; WinHelper gives back "0".
        return agent.TriggerAds(EVENT_ID.exitGame, null, "0");
    }

    public static AdStrategy Instance {
        get { return instance; }
    }
}
