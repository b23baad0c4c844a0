/*
 * Checks AdStrategy's daily cap, cooldown and record-ad count, then the native callbacks reached
 * by send commands or direct calls. NewAds seeds today's play count, builds AdStrategy through its
 * non-public constructor and sets its private agent by reflection. The first test reads the order
 * of the agent's log lines from Console.Error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Ads, native callbacks and the platform bridges.
public class BridgeTests
{
    // a fresh AdStrategy whose events go to the device's event manager (AndroidHelper), which logs them
    static AdStrategy NewAds(int _playedToday)
    {
        // At 9 one more video passes and the next is refused by the daily cap; at 0 the second is
        // refused by the cooldown instead, as the log order checked below shows.
        PlayerPrefs.SetInt("PlayCnter", _playedToday);
        AdStrategy ads = (AdStrategy)Activator.CreateInstance(typeof(AdStrategy), true);
        // The field is found by name; if it is renamed, GetField returns null and this line
        // throws.
        typeof(AdStrategy).GetField("agent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, new AndroidHelper());
        return ads;
    }

    [Fact]
    public void VideoAdIsRefusedByTheDailyCapBeforeTheCooldown()
    {
        InGame.Begin();
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        // Console.Error is put back in finally, so later tests log normally even when an assertion
        // fails.
        Console.SetError(log);
        try
        {
            AdStrategy ads = NewAds(9);
            Assert.True(ads.PlayVideoAd());
            Assert.False(ads.PlayVideoAd());
            AdStrategy fresh = NewAds(0);
            Assert.True(fresh.PlayVideoAd());
            Assert.False(fresh.PlayVideoAd());
            // Of three record ads in a row, only the third plays.
            Assert.Equal(new[] { false, false, true }, new[] { ads.PlayGameRecord(), ads.PlayGameRecord(), ads.PlayGameRecord() });
        }
        finally
        {
            Console.SetError(stderr);
        }
        string text = log.ToString();
        int capToast = text.IndexOf("showToast, 今日广告次数已用完");
        int cdToast = text.IndexOf("showToast, 广告还没准备好");
        Assert.True(text.IndexOf("rewardVideo, AdsAgent;Callback4VideoAd") < capToast && capToast < cdToast);
    }

    [Fact]
    public void VideoCallbackGrants20GemsOnlyForOne()
    {
        Game.Session session = Game.Play("{\"strings\":{\"GameRunningData\":\"{\\\"GemSize\\\":100}\"}}",
            "send AdsAgent Callback4VideoAd 0", "send AdsAgent Callback4VideoAd 1");
        // Only the callback with argument 1 pays, so 100 + 20 = 120 gems are saved.
        Assert.Equal(120, (int)session.Saved("GameRunningData")["GemSize"]);
    }

    [Fact]
    public void UnityAdsButtonGrantsTheFirstRewardThenTheLaterOne()
    {
        Environment.SetEnvironmentVariable("DEVICE_PHONE_TYPE", "100");
        try
        {
            InGame.Begin();
            int gems = GameRunningData.Instance.GemSize;
            int gold = GameRunningData.Instance.GoldSize;
            Assert.Contains("Num \"x20\"", InGame.Do("show \"UI Root/Level_PanelMain/AdVideo\""));
            InGame.Do("click UI Root/Level_PanelMain/AdVideo/Button");
            // 1.2 seconds of engine time let the ad finish and pay; the button then offers the
            // later reward of 500 gold.
            EngineHost.RunSeconds(1.2f);
            Assert.Equal(gems + 20, GameRunningData.Instance.GemSize);
            Assert.Contains("Num \"x500\"", InGame.Do("show \"UI Root/Level_PanelMain/AdVideo\""));
            InGame.Do("click UI Root/Level_PanelMain/AdVideo/Button");
            EngineHost.RunSeconds(1.2f);
            Assert.Equal(gold + 500, GameRunningData.Instance.GoldSize);
        }
        finally
        {
            // Setting the variable to null removes it for the tests that follow.
            Environment.SetEnvironmentVariable("DEVICE_PHONE_TYPE", null);
        }
    }

    [Fact]
    public void LoginAnswerReachesTheEvent()
    {
        InGame.Begin();
        bool? result = null;
        ALBERIXManager.loginCallBack += _ok => result = _ok;
        ALBERIXManager.sharedInstance.Login();
        // Asserting straight after Login shows that the answer is raised during the call.
        Assert.True(result);
    }

    [Fact]
    public void PlayMovieCallbackRaisesStartThenEnd()
    {
        InGame.Begin();
        List<string> seen = new List<string>();
        PGIOSManager.OnMoviePlayStart += () => seen.Add("start");
        PGIOSManager.OnMoviePlayEnd += () => seen.Add("end");
        InGame.Do("send PGIOSManager OnXcodePlayMovie2Unity START");
        InGame.Do("send PGIOSManager OnXcodePlayMovie2Unity END");
        Assert.Equal(new[] { "start", "end" }, seen);
    }
}
