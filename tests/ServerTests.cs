/*
 * Each test starts the game, then either calls ServerLogic through Ask, or lets a ServerBaseWin
 * and the main screen reach the server by themselves. Replies are parsed with JsonUtil and
 * LitJson. Replies come as text with a bar, and the tests take the JSON after the first bar.
 * Register makes a new account for each test that needs one, so its mail, draws and rank entries
 * belong to that test alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

// Server time, switches, the account and the server calls, against the stand-in.
public class ServerTests
{
    // one ServerLogic call; its callback's text (success or failure)
    static string Ask(Action<Action<string>, Action<string>> _call)
    {
        // Both callbacks write the same variable, so the result is whichever one fired. It stays
        // null if neither fires during the one frame RunFrame runs.
        string reply = null;
        _call(r => reply = r, e => reply = e);
        EngineHost.RunFrame();
        return reply;
    }

    static string Register()
    {
        // GetRndName's reply supplies the name to register. Regist's reply supplies the new
        // account's u_id, which the calls below pass as uid.
        string name = JsonMapper.ToObject(Ask((ok, fail) => ServerLogic.Instance.GetRndName(ok, fail)).Split('|')[1])["u_name"].ToString();
        return JsonMapper.ToObject(Ask((ok, fail) => ServerLogic.Instance.Regist(name, "1", ok, fail)).Split('|')[1])["u_id"].ToString();
    }

    [Fact]
    public void ServerTimeIsParsedThenAdvancedByLocalTime()
    {
        InGame.Begin();
        // Right after start, the server time must match the local clock within five seconds either
        // way.
        Assert.InRange((ServerTime.Instance.GetTime() - DateTime.Now).TotalSeconds, -5, 5);
        GameRunningData.Instance.m_ServerTime = "2020-01-01 00:00:00";
        // After 1.1 s the time must be at least one second past the value set and under a minute,
        // so it is the parsed string moved on by the elapsed local time.
        Thread.Sleep(1100);
        Assert.InRange(ServerTime.Instance.GetTime(), new DateTime(2020, 1, 1, 0, 0, 1), new DateTime(2020, 1, 1, 0, 1, 0));
    }

    [Fact]
    public void ControlFlagsReachALBERIXManagerAndShowTheMainScreenButtons()
    {
        InGame.Begin();
        Assert.Equal(1, ALBERIXManager.sharedInstance.ActiveDeclaration);
        Assert.Equal(0, ALBERIXManager.sharedInstance.TelDeclaration);
        Assert.NotNull(GameObject.Find("UI Root/Level_PanelMain/HuoDong"));
    }

    [Fact]
    public void AServerWindowRegistersAndTheAccountIsKept()
    {
        InGame.Begin();
        new GameObject("Win").AddComponent<ServerBaseWin>();
        EngineHost.RunSeconds(1);
        string uid = UserAccount.Instance.UID;
        Assert.True(UserAccount.Instance.IsRegisted);
        // Clearing the static field forces a new UserAccount to be built. Its matching UID shows
        // the account is kept beyond the object.
        typeof(UserAccount).GetField("instace", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Assert.Equal(uid, UserAccount.Instance.UID);
        Assert.NotEmpty(UserAccount.Instance.IDCode);
    }

    [Fact]
    public void WithTheServerDownAServerWindowShowsTheConnectionFailure()
    {
        InGame.Begin();
        // Port 1 on loopback is expected to have no server, so the window's requests fail. The
        // finally block puts the usual URL back even if the window throws.
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
        try
        {
            new GameObject("Win").AddComponent<ServerBaseWin>();
            EngineHost.RunSeconds(1);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER", Game.ServerUrl);
        }
        Assert.Contains("连接服务器失败", InGame.Do("show \"UI Root/PanelDialog\""));
        Assert.False(UserAccount.Instance.IsRegisted);
    }

    [Fact]
    public void MailActivityAndRedeemRepliesParse()
    {
        InGame.Begin();
        string uid = Register();
        List<MailBean> mails = JsonUtil.GetMailBean(Ask((ok, fail) => ServerLogic.Instance.GetMailLst(uid, ok, fail)));
        // The first mail carries two items, 1000 and 50, the amounts WheelMailActivityTests
        // expects as gold and gems when a mail is accepted. The second mail carries none.
        Assert.Equal(new[] { 1000, 50 }, mails[0].MultipleItem.Select(i => i.Amount));
        Assert.Null(mails[1].MultipleItem);
        Ask((ok, fail) => ServerLogic.Instance.DeleteMail(uid, mails[1].EmailID.ToString(), ok, fail));
        // After the second mail is deleted, a fresh list holds only one.
        Assert.Single(JsonUtil.GetMailBean(Ask((ok, fail) => ServerLogic.Instance.GetMailLst(uid, ok, fail))));

        List<ActiveCenterBean> activities = JsonUtil.GetActiveCenterData(Ask((ok, fail) => ServerLogic.Instance.GetActivityCenterInfo(ok, fail)));
        Assert.Equal(new[] { 1, 222 }, activities.Select(a => a.Id));
        Assert.Null(activities[1].SpriteUrl);

        Assert.Equal(8888, JsonUtil.getAwardMap(Ask((ok, fail) => ServerLogic.Instance.GetRedeemCode("GOLDRUSH", ok, fail))).Single().Amount);
    }

    [Fact]
    public void WheelAndRankRepliesParseAndADrawPastTheLimitGivesMinus100()
    {
        InGame.Begin();
        string uid = Register();
        Assert.Equal(12, JsonUtil.GetSlotData(Ask((ok, fail) => ServerLogic.Instance.GetPKInfo(ok, fail))).Count);
        // Five draws on the new account succeed and the sixth is refused with -100.
        // WheelMailActivityTests reaches the same limit by spending the day's remaining draws.
        for (int i = 0; i < 5; i++)
        {
            Assert.StartsWith("Info|", Ask((ok, fail) => ServerLogic.Instance.PKLottery(uid, TICKET_TYPE.Cu, 1, ok, fail)));
        }
        Assert.Equal(-100, JsonUtil.GetErrorCode(Ask((ok, fail) => ServerLogic.Instance.PKLottery(uid, TICKET_TYPE.Cu, 1, ok, fail))));

        // A score of 7777 is sent, then found both in the list under this uid and as the player's
        // own rank.
        Ask((ok, fail) => ServerLogic.Instance.UpdateRankInfo(new RankBean(1, uid, "", 7777, "1"), ok, fail));
        string list = Ask((ok, fail) => ServerLogic.Instance.GetRankLstInfo(uid, ok, fail));
        Assert.Equal(7777, JsonUtil.UpdateCurRankLst(list).Single(r => r.UID == uid)._score);
        Assert.Equal(7777, JsonUtil.GetMyRank(list)._score);

        string seasons = Ask((ok, fail) => ServerLogic.Instance.GetRankSeasonInfo(uid, ok, fail));
        RankSeasonInfo season = JsonUtil.getSeasonInfo(seasons);
        Assert.Equal("16:1:1", season.RankAwardItems[1].AwardContent);
        Assert.Equal(uid, season.myRank.UID);
        // On the same reply, getLastSeasonInfo gives the season before the current one. Asking for
        // SeasonID - 2 returns that season as the last one.
        Assert.Equal(season.SeasonID - 1, JsonUtil.getLastSeasonInfo(seasons).SeasonID);
        string next = Ask((ok, fail) => ServerLogic.Instance.GetNextSeasonInfo(uid, season.SeasonID - 2, ok, fail));
        Assert.Equal(season.SeasonID - 2, JsonUtil.getLastSeasonInfo(next).SeasonID);
        string detail = Ask((ok, fail) => ServerLogic.Instance.GetDetailInfo(uid, season.SeasonID, ok, fail));
        // The detail reply's JSON is parsed here and passed together with an empty string. Its own
        // rank carries the 7777 sent above.
        Assert.Equal(7777, JsonUtil.getSeasonInfo(string.Empty, JsonMapper.ToObject(detail.Split('|')[1])).myRank._score);
    }
}
