/*
 * Exercises the endless screen's floor, rank, glory and shop tabs and whole endless runs. Unlocked
 * is written straight into the GameRunningData preference so the Endless button can be used.
 * OpenTab also seeds the best score and 100 endless gold, Run fetches the battle's endless
 * objective, and WaitForResult lets a run end on its own. Tries live in TJLTypeCount8: a finished
 * run spends one, and at 0 both Start and Again refuse.
 */
using UnityEngine;
using Xunit;

// Endless mode: the endless screen with its rank, glory and shop parts, the endless run and its result.
public class EndlessTests
{
    const string Unlocked = "{\"CurrLevel\":6,\"isGuide\":false}";

    static string Label(string _path)
    {
        // GameObject.Find sees only active objects, so a hidden or missing label throws here
        // instead of returning text.
        return GameObject.Find(_path).GetComponent<UILabel>().text;
    }

    static void OpenTab(string _tab, int _endlessScore = 0)
    {
        InGame.Begin(() =>
        {
            PlayerPrefs.SetString("GameRunningData", Unlocked);
            PlayerPrefs.SetInt("EndlessScore", _endlessScore);
            PlayerPrefs.SetInt("EndlessGold", 100);
        });
        InGame.Do("click UI Root/Level_PanelMain/Endless");
        InGame.Do("click UI Root/PanelEndLess/" + _tab);
        InGame.Do("wait 2");
    }

    static QuestObjective_EndLess Run()
    {
        // as yields null when the battle's objective is not an endless one.
        return BattleScene.Instance.quest.objectives as QuestObjective_EndLess;
    }

    // runs until the endless result shows (the hero falls once he stops firing)
    static void WaitForResult()
    {
        // It waits at most 30 times for 5 seconds, 150 seconds of game time, and stops once the
        // result panel is active; 2 more seconds let the panel fill.
        for (int i = 0; i < 30 && GameObject.Find("UI Root/PanelBattleStatsEndless") == null; i++)
        {
            InGame.Do("wait 5");
        }
        InGame.Do("wait 2");
    }

    [Fact]
    public void TheScreenStartsAFloorUpToOnePastTheBestAsAnEndlessLevel()
    {
        InGame.Begin(() =>
        {
            PlayerPrefs.SetString("GameRunningData", Unlocked);
            PlayerPrefs.SetInt("EndlessLevel", 1);
            PlayerPrefs.SetInt("EndlessScore1", 100);
        });
        InGame.Do("click UI Root/Level_PanelMain/Endless");
        InGame.Do("click UI Root/PanelEndLess/Tabs/Floor/Prev");
        InGame.Do("click UI Root/PanelEndLess/Tabs/Floor/Next");
        // The second Next stays on 2, one past the best floor, which is as far as the chooser
        // goes.
        InGame.Do("click UI Root/PanelEndLess/Tabs/Floor/Next");
        Assert.Equal("2", Label("UI Root/PanelEndLess/Tabs/Floor/Ceng"));
        InGame.Do("click UI Root/PanelEndLess/Tabs/Floor/Start");
        InGame.Do("wait 1");

        Assert.Equal(4, BattleScene.Instance.levelData.Type);
        // floor 2 goes on from floor 1's score, less a fifth, on floor 2's row
        Assert.Equal(1, Run().currStage);
        // 100 less a fifth is 80.
        Assert.Equal(80, Run().score);
        Assert.Equal(1.5f, (BattleScene.Instance.quest.objectives_stage as QuestObjective_StageForEndless).levelData.DamageScale);
    }

    [Fact]
    public void ARunClimbsOnKillsAndItsResultSavesOnlyAHigherScoreAndSpendsATry()
    {
        InGame.Begin(() => PlayerPrefs.SetString("GameRunningData", Unlocked));
        // The chosen floor is a static field, set directly before the screen opens.
        EndlessQuestUIControler.currSelectCeng = 1;
        InGame.Do("click UI Root/Level_PanelMain/Endless");
        InGame.Do("click UI Root/PanelEndLess/Tabs/Floor/Start");
        InGame.Do("click UI Root/BattleUI/Fire");
        int gold = GameRunningData.Instance.GoldSize;
        InGame.Do("wait 40");
        InGame.Do("click UI Root/BattleUI/Forward");
        InGame.Do("wait 5");
        QuestObjective_EndLess run = Run();
        // The message shows the stage and score if the climb falls short.
        Assert.True(run.currStage >= 1 && run.score >= 60, run.currStage + " " + run.score);
        int floorScore = PlayerPrefs.GetInt("EndlessScore" + run.currStage);
        Assert.True(floorScore > 0 && floorScore <= run.score);
        // the loot picked up is held until the end
        Assert.Equal(gold, GameRunningData.Instance.GoldSize);
        // This click stops firing, so the hero falls and the run ends by itself.
        InGame.Do("click UI Root/BattleUI/Fire");
        WaitForResult();

        Assert.True(GameRunningData.Instance.GoldSize > gold);
        Assert.Equal(run.score, PlayerPrefs.GetInt("EndlessScore"));
        Assert.Equal(run.currStage, PlayerPrefs.GetInt("EndlessLevel"));
        // EndlessOther ends with the run's play time in whole seconds and its stage, as the
        // assertion builds it.
        Assert.EndsWith(" d:1 t:" + (int)BattleScene.Instance.PlayTime + " l:" + run.currStage, PlayerPrefs.GetString("EndlessOther"));
        // The day's 3 tries drop to 2.
        Assert.Equal(2, GameRunningData.GetTJLTypeCount(8));
        Assert.NotNull(GameObject.Find("UI Root/PanelBattleStatsEndless/NewRecord"));
        Assert.Equal(run.score.ToString(), Label("UI Root/PanelBattleStatsEndless/Score"));

        // a run without a kill: no record, one more try spent
        InGame.Do("click UI Root/PanelBattleStatsEndless/Again");
        // Again starts a new run straight from the result panel, and WaitForResult waits for it to
        // end.
        WaitForResult();
        Assert.Equal(run.score, PlayerPrefs.GetInt("EndlessScore"));
        Assert.Null(GameObject.Find("UI Root/PanelBattleStatsEndless/NewRecord"));
        Assert.Equal(1, GameRunningData.GetTJLTypeCount(8));
        InGame.Do("click UI Root/PanelBattleStatsEndless/Close");
        Assert.NotNull(GameObject.Find("UI Root/Level_PanelMain"));
    }

    [Fact]
    public void RankRowsCarryTheirPrizesAndTheBestIsSentOnce()
    {
        OpenTab("TabRank", 10000);
        const string rows = "UI Root/PanelEndLess/Tabs/Rank/Root";
        Assert.StartsWith("第", Label("UI Root/PanelEndLess/Tabs/Rank/Season"));
        Assert.Equal("丧尸克星", Label(rows + "/RankItem/Name"));
        Assert.NotNull(GameObject.Find(rows + "/RankItem/Reward/16/Gift/1"));
        // the own row: sent score, highlighted, with the prize of its rank (2nd: above every score the other tests send)
        Transform mine = GameObject.Find("UI Root/PanelEndLess/Tabs/Rank/Mine").transform;
        Assert.Equal(UserAccount.Instance.UName, mine.Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("10000", mine.Find("Score").GetComponent<UILabel>().text);
        Assert.True(mine.Find("Bg/2").gameObject.activeSelf);
        Assert.Equal("200", mine.Find("Reward/1/GemSize").GetComponent<UILabel>().text);

        // a higher saved best is not sent again until a run clears the sent mark
        PlayerPrefs.SetInt("EndlessScore", 9000);
        InGame.Do("click UI Root/PanelEndLess/TabFloor");
        // Switching tabs refills the rank tab. The row found earlier is the same object and still
        // reads the 10000 sent before, not the 9000 now saved.
        InGame.Do("click UI Root/PanelEndLess/TabRank");
        InGame.Do("wait 2");
        Assert.Equal("10000", mine.Find("Score").GetComponent<UILabel>().text);

        // A row's gift prize opens a dialog with the gift's name and contents.
        InGame.Do("click " + rows + "/RankItem/Reward/16/Gift");
        Assert.Equal("新手特惠", Label("UI Root/PanelDialog/Title"));
        Assert.Equal("冲锋枪，宝石x100，金币x5000", Label("UI Root/PanelDialog/Content"));

        // a new name from the server: the account is registered again under it
        InGame.Do("click UI Root/PanelEndLess/Tabs/Rank/EditName");
        InGame.Do("wait 1");
        // The offered name is read from the dialog before Ok registers it.
        string name = Label("UI Root/PanelDialog/Content");
        InGame.Do("click UI Root/PanelDialog/Ok");
        InGame.Do("wait 1");
        Assert.Equal(name, UserAccount.Instance.UName);
    }

    [Fact]
    public void WithNoTriesLeftStartAndAgainShowTheTip()
    {
        OpenTab("TabFloor");
        // No endless tries are left, written straight into the preference after the screen opened.
        PlayerPrefs.SetInt("TJLTypeCount8", 0);
        InGame.Do("click UI Root/PanelEndLess/Tabs/Floor/Start");
        Assert.Equal(GlobalText.NotEnoughTimes, Label("UI Root/PanelSimpleDialog/Text"));
        // The result panel is opened by hand to reach Again without playing a run; after the
        // refusal it stays open.
        HudManager.Instance.OpenHud(HudType.PanelBattleStatsEndless);
        InGame.Do("click UI Root/PanelSimpleDialog/Close");
        InGame.Do("click UI Root/PanelBattleStatsEndless/Again");
        Assert.Equal(GlobalText.NotEnoughTimes, Label("UI Root/PanelSimpleDialog/Text"));
        Assert.NotNull(GameObject.Find("UI Root/PanelBattleStatsEndless"));
    }

    [Fact]
    public void AGloryRewardIsClaimableOnce()
    {
        OpenTab("TabGlory", 1000);
        int gold = GameRunningData.Instance.GoldSize;
        GloryData glory = DataManager.Glorys.GetObject(1001);
        // RewardCanGet answers 1 for a reached, unclaimed glory, -1 for one not reached with a
        // best of 1000, and 0 once claimed.
        Assert.Equal(1, RankControler.RewardCanGet(glory));
        Assert.Equal(-1, RankControler.RewardCanGet(DataManager.Glorys.GetObject(1002)));

        InGame.Do("click UI Root/PanelEndLess/Tabs/Glory/Root/GloryItem/State/Receive");
        InGame.Do("wait 1");
        Assert.Equal(gold + glory.RewardGold, GameRunningData.Instance.GoldSize);
        // Endless gold starts from the 100 that OpenTab seeds.
        Assert.Equal(100 + glory.RewardEndlessGold, PlayerPrefs.GetInt("EndlessGold"));
        Assert.Equal(0, RankControler.RewardCanGet(glory));
        // no claimable row is left at the top
        Assert.Null(GameObject.Find("UI Root/PanelEndLess/Tabs/Glory/Root/GloryItem/State/Receive"));
    }

    [Fact]
    public void TheShopShowsTheDaysGoodsAndAPurchaseSpendsEndlessGold()
    {
        OpenTab("TabFloor");
        const string box = "UI Root/PanelEndLess/Tabs/Shop/Scroll/Box";
        // day 10 folds to day 3: its own goods
        PlayerPrefs.SetInt("LoginDay", 10);
        InGame.Do("click UI Root/PanelEndLess/TabShop");
        Assert.Equal(1, GameObject.Find(box).transform.childCount);
        Assert.Equal("宝石", Label(box + "/BuyBox_Weapon/Name"));

        // day 2 has none: the base goods; too little endless gold buys nothing
        PlayerPrefs.SetInt("LoginDay", 2);
        // Leaving for the floor tab and coming back rebuilds the shop for the new LoginDay.
        InGame.Do("click UI Root/PanelEndLess/TabFloor");
        InGame.Do("click UI Root/PanelEndLess/TabShop");
        InGame.Do("wait 1");
        Assert.Equal(4, GameObject.Find(box).transform.childCount);
        int gold = GameRunningData.Instance.GoldSize;
        InGame.Do("click " + box + "/BuyBox_Weapon/Buy");
        // The first base item costs 50 of the 100 endless gold and pays 2000 gold.
        Assert.Equal(50, PlayerPrefs.GetInt("EndlessGold"));
        Assert.Equal(gold + 2000, GameRunningData.Instance.GoldSize);
        Assert.Equal("50", Label("UI Root/PanelEndLess/Tabs/Shop/EndlessGold"));
        // The fourth item's Buy gets its OnClick message directly; with only 50 endless gold left,
        // nothing is spent and the shortage tip opens.
        GameObject.Find(box).transform.GetChild(3).Find("Buy").gameObject.SendMessage("OnClick");
        Assert.Equal(50, PlayerPrefs.GetInt("EndlessGold"));
        Assert.Equal("无尽金币不足", Label("UI Root/PanelSimpleDialog/Text"));
    }
}
