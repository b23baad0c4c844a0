/*
 * Tests either call the game server directly through Server, to make accounts or use up draws, or
 * point GAME_SERVER at a local listener that serves one chosen reply. They then drive the wheel,
 * mail and activity screens and check labels and saved counts. Where GAME_SERVER is changed, it is
 * set back to Game.ServerUrl before the checks.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Big wheel, mail and activity center, through the screens and the game server stand-in.
public class WheelMailActivityTests
{
    static readonly HttpClient Http = new HttpClient();

    /// <summary>
    /// Blocks on the request through Result and returns the body, which callers split on the bar as
    /// ServerTests does.
    /// </summary>
    static string Server(string _fileAndQuery)
    {
        return Http.GetStringAsync(Game.ServerUrl + "/1.0/test/" + _fileAndQuery).Result;
    }

    static string Label(string _path)
    {
        return GameObject.Find(_path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void WheelSpinTakesASpinAndATicketOnlyWhenTheServerAccepts()
    {
        InGame.Begin(() =>
        {
            // Five spins and two tickets, so one spin shows up as 5 going to 4 and 2 going to 1.
            PlayerPrefs.SetInt("BigWheelTimes", 5);
            PlayerPrefs.SetInt("BigWheelLottery", 2);
            PlayerPrefs.SetString("GameRunningData", "{\"CurrLevel\":5,\"isGuide\":false}");
        });
        InGame.Do("click UI Root/Level_PanelMain/Wheel");
        InGame.Do("wait 1");
        int goldAndGems = GameRunningData.Instance.GoldSize + GameRunningData.Instance.GemSize;

        InGame.Do("click UI Root/PanelBig_Wheel/Wheel/Start");
        // Both counts drop at the click, before the wheel stops.
        Assert.Equal(4, PlayerPrefs.GetInt("BigWheelTimes"));
        Assert.Equal(1, PlayerPrefs.GetInt("BigWheelLottery"));
        InGame.Do("wait 6");
        // the prize is granted here, or (a real-world prize) sent as a mail, or a ticket given back
        string prize = Label("UI Root/PanelDialog/Content");
        Assert.True(GameRunningData.Instance.GoldSize + GameRunningData.Instance.GemSize > goldAndGems
            || prize.EndsWith("邮箱") || PlayerPrefs.GetInt("BigWheelLottery") == 2, prize);

        // the rest of the day's draws are used elsewhere: the server refuses and nothing is taken
        for (int i = 0; i < 4; i++)
        {
            // Four more draws for this account, which with the spin above make five, the count
            // after which ServerTests sees -100.
            Server("pk_system.php?opc=300&u_id=" + UserAccount.Instance.UID);
        }
        int lottery = PlayerPrefs.GetInt("BigWheelLottery");
        InGame.Do("click UI Root/PanelBig_Wheel/Wheel/Start");
        Assert.Equal(4, PlayerPrefs.GetInt("BigWheelTimes"));
        // Compared with the value read just before, since the first spin may have given a ticket
        // back.
        Assert.Equal(lottery, PlayerPrefs.GetInt("BigWheelLottery"));
        Assert.Equal(GlobalText.BigWheelMax, Label("UI Root/PanelSimpleDialog/Text"));
    }

    [Fact]
    public void AWheelReplyWithoutTwelvePrizesIsNotKept()
    {
        string account = Server("account_system.php?opc=101&u_name=wheeltest&u_icon=1");
        string uid = (string)JsonNode.Parse(account.Split('|')[1])["u_id"];
        InGame.Begin(() =>
        {
            PlayerPrefs.SetString("USER_ID", uid);
            PlayerPrefs.SetString("GameRunningData", "{\"CurrLevel\":5,\"isGuide\":false}");
        });
        // a server whose prize list is empty
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system pick a free port. The probe is stopped at once so the
        // HttpListener can bind the same port.
        probe.Start();
        string empty = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(empty);
        listener.Start();
        // Answers only the first request it receives, with an Info reply whose prize list is
        // empty.
        listener.BeginGetContext(_result =>
        {
            HttpListenerResponse response = listener.EndGetContext(_result).Response;
            byte[] body = Encoding.UTF8.GetBytes("Info|{\"pk_award\":[]}");
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }, null);
        Environment.SetEnvironmentVariable("GAME_SERVER", empty);
        InGame.Do("click UI Root/Level_PanelMain/Wheel");
        InGame.Do("wait 1");
        listener.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", Game.ServerUrl);
        // The reply without twelve prizes is shown as a connection failure.
        Assert.Equal(GlobalText.ConnectFail, Label("UI Root/PanelDialog/Content"));

        // the dialog closes the wheel; opened again, it asks the server again
        InGame.Do("click UI Root/PanelDialog/Ok");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/Level_PanelMain/Wheel");
        InGame.Do("wait 1");
        Assert.Null(GameObject.Find("UI Root/PanelDialog"));
        // Once reopened against the usual server, the wheel holds twelve slots, so the empty reply
        // was not kept.
        Assert.Equal(12, JsonUtil.GetSlotData(ServerLogic.Instance.serviceBigWheelData).Count);
    }

    [Fact]
    public void AfterABattleTheWheelStillTurnsAndShowsItsPrize()
    {
        // Wins level 1 of the normal map by setting its objective finished, then returns to the
        // main screen before spinning.
        InGame.Begin(() => PlayerPrefs.SetString("GameRunningData", "{\"CurrLevel\":5,\"isGuide\":false}"));
        InGame.Do("click UI Root/Level_PanelMain/Map");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/PanelMap/Normal/1/1");
        InGame.Do("click UI Root/PanelMap/StartView/Start");
        InGame.Do("wait 1");
        BattleScene.Instance.quest.objectives.isFinished = true;
        InGame.Do("wait 12");
        InGame.Do("click UI Root/PanelBattleStats/Continue");
        InGame.Do("wait 2");
        InGame.Do("click UI Root/Level_PanelMain/Wheel");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/PanelBig_Wheel/Wheel/Start");
        InGame.Do("wait 8");
        // Eight seconds lets the wheel stop, and the prize dialog's content must exist.
        Assert.NotNull(GameObject.Find("UI Root/PanelDialog/Content"));
    }

    [Fact]
    public void AcceptingAMailWithTwoAttachmentsGrantsBoth()
    {
        string account = Server("account_system.php?opc=101&u_name=mailtest&u_icon=1");
        string uid = (string)JsonNode.Parse(account.Split('|')[1])["u_id"];
        // A new account whose mails come from the server. In ServerTests, the first of these mails
        // carries the amounts 1000 and 50.
        InGame.Begin(() => PlayerPrefs.SetString("USER_ID", uid));
        // the Level start fetched the mails: the badge counts the unread ones
        Assert.NotNull(GameObject.Find("UI Root/Level_PanelMain/Mail/Prompt"));

        InGame.Do("click UI Root/Level_PanelMain/Mail");
        InGame.Do("wait 1");
        int gold = GameRunningData.Instance.GoldSize;
        int gems = GameRunningData.Instance.GemSize;
        InGame.Do("click UI Root/PanelMail/List/0");
        Assert.Equal("领取", Label("UI Root/PanelMailInfo/Ok/Text"));
        InGame.Do("click UI Root/PanelMailInfo/Ok");
        InGame.Do("wait 1");

        // The two attachments arrive as 1000 gold and 50 gems.
        Assert.Equal(gold + 1000, GameRunningData.Instance.GoldSize);
        Assert.Equal(gems + 50, GameRunningData.Instance.GemSize);
        Assert.Null(GameObject.Find("UI Root/PanelMailInfo"));
        // One entry is left with this title, and List/1 no longer exists.
        Assert.Equal("游戏公告", Label("UI Root/PanelMail/List/0/Title"));
        Assert.Null(GameObject.Find("UI Root/PanelMail/List/1"));
    }

    [Fact]
    public void WebCallbackForTheWheelBelowItsLevelShowsTheTip()
    {
        // No save is seeded, so the player is below the wheel's level.
        InGame.Begin();
        InGame.Do("click UI Root/Level_PanelMain/HuoDong");
        InGame.Do("wait 1");
        // Right moves to the next page, so the second tip is marked and the first is not.
        InGame.Do("click UI Root/PanelActiveCenter/Right");
        Assert.NotNull(GameObject.Find("UI Root/PanelActiveCenter/Tips/1"));
        Assert.Null(GameObject.Find("UI Root/PanelActiveCenter/Tips/0"));

        // Below the wheel's level, this callback only shows the tip. The activity center stays
        // open and no wheel opens.
        InGame.Do("send ALBERIXManager webViewCallBack x|1");
        Assert.Equal(GlobalText.BigWheelNotOpened, Label("UI Root/PanelSimpleDialog/Text"));
        Assert.NotNull(GameObject.Find("UI Root/PanelActiveCenter"));
        Assert.Null(HudManager.Instance.GetHud(HudType.PanelBig_Wheel));
    }

    [Fact]
    public void TheActivityCenterMarksTheCenteredPageAndShowsEachPageOnceWhenReopened()
    {
        InGame.Begin();
        InGame.Do("click UI Root/Level_PanelMain/HuoDong");
        InGame.Do("wait 1");
        Assert.NotNull(GameObject.Find("UI Root/PanelActiveCenter/Tips/0"));
        Assert.Null(GameObject.Find("UI Root/PanelActiveCenter/Tips/1"));
        // Closing and reopening must not add the pages a second time.
        InGame.Do("click UI Root/PanelActiveCenter/Close");
        InGame.Do("click UI Root/Level_PanelMain/HuoDong");
        InGame.Do("wait 1");
        // two activities and the page after them
        Assert.Equal(3, GameObject.Find("UI Root/PanelActiveCenter/Scroll/Root").transform.childCount);
    }
}
