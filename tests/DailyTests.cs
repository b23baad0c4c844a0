/*
 * Covers the medal panel's achievements, the sign-in awards with their VIP tiers, the once-a-day
 * refresh and gold mining. Each test seeds PlayerPrefs or the save in InGame.Begin's setup, drives
 * the panels with clicks and waits, then reads the saved keys back. Times such as RefreshEveryDay
 * and JueJin2 are stored in seconds, so shifting them by 86400 or 14401 moves a day or four hours
 * on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Achievements and daily tasks, daily awards, the daily refresh, gold mining.
public class DailyTests
{
    static void AtLevel(int _level)
    {
        GameRunningData.Instance.CurrLevel = _level;
        GameRunningData.Save();
    }

    [Fact]
    public void ClaimableAchievementPaysOnceAndDisappears()
    {
        InGame.Begin(() => AtLevel(3));
        InGame.Do("click UI Root/Level_PanelMain/Medal");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/PanelMedal/TabAchievement");
        InGame.Do("wait 1");
        int gold = GameRunningData.Instance.GoldSize;

        // At level 3 exactly one row is claimable, so after this claim no Receive button is left.
        InGame.Do("click AchievementItem/Receive");
        InGame.Do("wait 1");

        Assert.Equal(gold + 2000, GameRunningData.Instance.GoldSize);
        Assert.Equal(new List<int> { 4 }, GameRunningData.Instance.ReceivedAchievement);
        string list = InGame.Do("show UI Root/PanelMedal");
        Assert.DoesNotContain("闯关达人", list);
        Assert.DoesNotContain("Receive", list);
        Assert.Contains("闯关高手", list);
    }

    [Fact]
    public void GetDailyAdvancesTheTiersDayAndGrantsTheAward()
    {
        // day 30 of tier 0 (10 gems) comes up; VIP1 has time left, VIP2 none
        InGame.Begin(() =>
        {
            AtLevel(3);
            PlayerPrefs.SetString("DailyAward_LastWitch", "{\"0\":30}");
            PlayerPrefs.SetInt("VIPLeft_VIP1", 3);
        });
        Dictionary<int, int> days = GameRunningData.Load<Dictionary<int, int>>("DailyAward_LastWitch");
        // Tier 0's stored day moves from 30 to 31 while CurrDay(0) reports 1, and its 10 gems take
        // the starting 50 to 60; the success dialog is already open at start.
        Assert.Equal(31, days[0]);
        Assert.Equal(60, GameRunningData.Instance.GemSize);
        Assert.Contains("签到奖励领取成功", InGame.Do("show UI Root/PanelDialog"));
        Assert.Equal(1, DailyAwardsControler.Instance.CurrDay(0));

        InGame.Do("click UI Root/PanelDialog/Ok");
        InGame.Do("click UI Root/Level_PanelMain/Daily");
        InGame.Do("wait 1");
        // Tier 1 pays 20 gems, from 60 to 80, and its stored day becomes 2, after which it can't
        // be claimed again.
        InGame.Do("click UI Root/PanelDailyAwards/Tier1/State/Get");

        Assert.Equal(80, GameRunningData.Instance.GemSize);
        Assert.Equal(2, GameRunningData.Load<Dictionary<int, int>>("DailyAward_LastWitch")[1]);
        Assert.False(DailyAwardsUIControler.CanReceive(1));
        string screen = InGame.Do("show UI Root/PanelDailyAwards");
        // The show text indents each child by two spaces, so each string matches one row's amount
        // followed by its own State: tier 0 shows Got and the x40 row shows Lock.
        Assert.Contains("Amount \"x10\"\n    State\n      Got", screen);
        Assert.Contains("Amount \"x40\"\n    State\n      Lock", screen);
    }

    [Fact]
    public void ClaimingWhileTheListFillsShowsEachRowOnce()
    {
        InGame.Begin(() => AtLevel(5));
        InGame.Do("click UI Root/Level_PanelMain/Medal");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/PanelMedal/TabAchievement");
        // Only 0.2 seconds pass before the claim, so it lands while rows are still being added.
        InGame.Do("wait 0.2");
        InGame.Do("click AchievementItem/Receive");
        InGame.Do("wait 1");

        // the 7 achievements left after the claim, no row twice
        Assert.Equal(7, GameObject.Find("UI Root/PanelMedal/Achievement/Grid").transform.childCount);
    }

    [Fact]
    public void TheFirstClaimWithNoReceivedRecordSavedGrantsTheAward()
    {
        // today's refresh ran in an earlier start that saved no received record
        InGame.Begin(() =>
        {
            AtLevel(3);
            // Setting RefreshEveryDay to now makes today's refresh count as done, so it doesn't
            // run again, yet the claim still grants the award and records tier 0.
            PlayerPrefs.SetString("RefreshEveryDay", (DateTimeExtension.currenttimemillis(System.DateTime.Now) / 1000).ToString());
        });
        Assert.Contains("签到奖励领取成功", InGame.Do("show UI Root/PanelDialog"));
        Assert.True(GameRunningData.Load<Dictionary<int, bool>>("DailyAward_HasReceived")[0]);
    }

    [Fact]
    public void RefreshRunsOnceADayAndSetsTheSpins()
    {
        InGame.Begin();
        // The first start runs the refresh, giving 5 wheel spins and login day 1.
        Assert.Equal(5, PlayerPrefs.GetInt("BigWheelTimes"));
        Assert.Equal(1, PlayerPrefs.GetInt("LoginDay"));

        // the same day again: nothing is reset
        PlayerPrefs.SetInt("BigWheelTimes", 2);
        PlayerPrefs.SetInt("TJLTypeCount1", 0);
        PlayerPrefs.SetInt("TJLTypeCount8", 0);
        GameRunningData.Instance.ReceivedDaily.Add(103);
        GameRunningData.Save<Dictionary<int, bool>>("DailyAward_HasReceived", new Dictionary<int, bool> { { 0, true } });
        // Loading the Level scene again and running for a second repeats its start checks.
        SceneManager.LoadScene(SceneName.Level.ToString());
        EngineHost.RunSeconds(1);
        Assert.Equal(2, PlayerPrefs.GetInt("BigWheelTimes"));
        // GetTJLTypeCount(n) reads the TJLTypeCount preference with n appended, which is still 0
        // here.
        Assert.Equal(0, GameRunningData.GetTJLTypeCount(8));

        // the last refresh a day back: a new day
        long last = long.Parse(PlayerPrefs.GetString("RefreshEveryDay"));
        PlayerPrefs.SetString("RefreshEveryDay", (last - 86400).ToString());
        SceneManager.LoadScene(SceneName.Level.ToString());
        EngineHost.RunSeconds(1);
        Assert.Equal(5, PlayerPrefs.GetInt("BigWheelTimes"));
        Assert.Equal(2, PlayerPrefs.GetInt("LoginDay"));
        // the special levels' tries are back: 3 for the gold level (type 1) and endless (8)
        Assert.Equal(3, GameRunningData.GetTJLTypeCount(1));
        Assert.Equal(3, GameRunningData.GetTJLTypeCount(8));
        Assert.Empty(GameRunningData.Instance.ReceivedDaily);
        Assert.Empty(GameRunningData.Load<Dictionary<int, bool>>("DailyAward_HasReceived"));
    }

    [Fact]
    public void FinishedMinePaysGoldAndGemsWithTheBonus()
    {
        InGame.Begin(() =>
        {
            PlayerPrefs.SetInt("Player_Level", 50);
            PlayerPrefs.SetInt("HasVIP", 1);
        });
        InGame.Do("click UI Root/Level_PanelMain/JueJin");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/PanelJueJin/Mines/2");
        InGame.Do("click UI Root/PanelJueJin/Start");
        // Start stores the mine's start time under JueJin2 and shows the mining panel.
        Assert.Contains("Ing", InGame.Do("show UI Root/PanelJueJining"));

        // four hours (row 2's NuggetsTime) and a second pass
        long start = long.Parse(PlayerPrefs.GetString("JueJin2"));
        PlayerPrefs.SetString("JueJin2", (start - 14401).ToString());
        InGame.Do("click UI Root/PanelJueJining/Close");
        InGame.Do("click UI Root/PanelJueJin/Close");
        // Once the time has passed, the main panel's JueJin button shows its Prompt.
        Assert.Contains("Prompt", InGame.Do("show UI Root/Level_PanelMain/JueJin"));
        InGame.Do("wait 1");
        // While a mine is set, the button opens the mining panel directly.
        InGame.Do("click UI Root/Level_PanelMain/JueJin");
        int gold = GameRunningData.Instance.GoldSize;
        int gems = GameRunningData.Instance.GemSize;

        InGame.Do("click UI Root/PanelJueJining/Over/Get");

        // (1 + 50%) * 2 for VIP
        Assert.Equal(gold + 9000, GameRunningData.Instance.GoldSize);
        Assert.Equal(gems + 15, GameRunningData.Instance.GemSize);
        // Collecting clears JueJin2 to 0.
        Assert.Equal("0", PlayerPrefs.GetString("JueJin2"));
    }
}
