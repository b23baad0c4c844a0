/*
 * Each test seeds a save through InGame.Begin and loads the battle through the loading screen. It
 * then drives the battle by setting the objective's fields, clicking UI paths or sending a
 * message, and reads GameRunningData, saved prefs or the shown labels. The RunSeconds waits give
 * the result screens and effects time to finish before anything is read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Results, upgrades after a battle, pause, revive and guides, in a battle started as the map's Start does.
public class ResultTests
{
    static void StartLevel(int _levelId, int _currLevel)
    {
        // The callback runs inside Begin after the reset and before the main menu loads, so the
        // game starts from these values. Guide zones 1 and 2 are marked finished, and the last
        // test shows zone 1's guide opening when it is not. Player level 10 keeps the upgrade
        // level limit out of the way.
        InGame.Begin(() =>
        {
            GameRunningData.Instance.CurrLevel = _currLevel;
            GameRunningData.Instance.LevelId = _levelId;
            GameRunningData.Instance.FinishedGuideZoneID.AddRange(new[] { 1, 2 });
            GameRunningData.SaveData<int>(Pref_Key.Player_Level.ToString(), 10);
            GameRunningData.Save();
        });
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
        EngineHost.RunSeconds(0.5f);
    }

    [Fact]
    public void AWinRecordsStarsMovesTheLevelOnAndPaysTheRewardOnce()
    {
        StartLevel(3, 2);
        int gold = GameRunningData.Instance.GoldSize;
        BattleScene.Instance.quest.objectives.isFinished = true;
        // Twelve seconds lets the win flow end, so the gold check below shows the 350 was added
        // once and not once per screen or frame.
        EngineHost.RunSeconds(12);
        Assert.Contains("Coin \"350\"", InGame.Do("show \"UI Root/PanelBattleStats/Win\""));
        Assert.Equal(new[] { true, true, true }, GameRunningData.Instance.LevelScore[3]);
        Assert.Equal(3, GameRunningData.Instance.CurrLevel);
        Assert.Equal(gold + 350, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void AGoldLevelPaysByScoreAndKeepsTheBestGold()
    {
        StartLevel(1000101, 5);
        // Saved after the battle has started and before it ends, so the result is compared against
        // a best of 3000.
        GameRunningData.Save<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString(), new Dictionary<int, int> { { 1000101, 3000 } });
        int gold = GameRunningData.Instance.GoldSize;
        QuestObjective_Gold objective = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
        objective.scoreCount = 1000;
        objective.bossLifeStage = 3;
        objective.isFinished = true;
        EngineHost.RunSeconds(5);
        // rank S: 1000 * 2 + the base 500
        Assert.Equal(gold + 2500, GameRunningData.Instance.GoldSize);
        // The 2500 earned is below the saved 3000, so the record keeps 3000.
        Assert.Equal(3000, GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString())[1000101]);
    }

    [Fact]
    public void ContinuingAfterAWinOpensTheUpgradesAndAnUpgradeSpendsAndRefreshesItsSlot()
    {
        StartLevel(6, 5);
        BattleScene.Instance.quest.objectives.isFinished = true;
        EngineHost.RunSeconds(12);
        InGame.Do("click UI Root/PanelBattleStats/Continue");
        int gold = GameRunningData.Instance.GoldSize;
        InGame.Do("click UI Root/BattleOverUpgrade/Weapon/Upgrade");
        string slot = InGame.Do("show \"UI Root/BattleOverUpgrade/Weapon\"");
        // 80 is the price at level 1. After the upgrade the slot shows level 2 and the next price
        // 160, the same figures the weapon screen shows in WeaponHeroTests.
        Assert.Equal(gold - 80, GameRunningData.Instance.GoldSize);
        Assert.Contains("CurrLevel \"2\"", slot);
        Assert.Contains("Label \"160\"", slot);
    }

    [Fact]
    public void AnUpgradeAboveThePlayerLevelIsRefusedAndSpendsNothing()
    {
        StartLevel(6, 5);
        // Lowered from the 10 StartLevel saved, so the hero's next level lies above the player
        // level.
        GameRunningData.SaveData<int>(Pref_Key.Player_Level.ToString(), 1);
        int gold = GameRunningData.Instance.GoldSize;
        HudManager.Instance.OpenHud(HudType.BattleOverUpgrade, false, HudType.None, true);
        InGame.Do("click UI Root/BattleOverUpgrade/Hero/Upgrade");
        Assert.Contains(GlobalText.SimpleText_PlayLevelLimit, InGame.Do("show \"UI Root/PanelSimpleDialog\""));
        Assert.Equal(gold, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresTheScaleItFound()
    {
        StartLevel(1, 0);
        // A scale other than 1 shows that resume puts back the value it found, not a default.
        Time.timeScale = 0.5f;
        InGame.Do("click UI Root/BattleUI/Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Quest \"" + GlobalText.QuestText_Stage + "\"", InGame.Do("show \"UI Root/PanelBattlePause\""));
        InGame.Do("click UI Root/PanelBattlePause/Resume");
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void TheFightersBombsHitTheEnemiesThenTheHeroRevives()
    {
        StartLevel(3, 2);
        EngineHost.RunSeconds(1);
        // the hero down, as when the revive gift is bought
        Character hero = BattleScene.Instance.hero;
        hero.Dying = true;
        hero.life = 0f;
        Character zombie = BattleScene.Instance.GetEnemies().First(enemy => enemy.IsZombie());
        // Puts the zombie at the camera's current x, where the bombs sent with the revive are
        // expected to land.
        zombie.transform.position = new Vector3(CameraManager.Instance.transform.localPosition.x, -0.7f, 0f);
        float life = zombie.life;
        InGame.Do("send BattleScene CallbackBuyRseurrectionSuccess");
        EngineHost.RunSeconds(3);
        // Either outcome passes, since a bomb may kill the zombie or only wound it.
        Assert.True(zombie.Dying || zombie.life < life);
        Assert.False(hero.Dying);
        Assert.Equal(hero.lifeMax, hero.life);
    }

    [Fact]
    public void ALevelsStartGuideOpensOnceAndSkippingEndsIt()
    {
        // No save is seeded, so zone 1 is not finished and its guide opens when the battle loads.
        InGame.Begin();
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
        EngineHost.RunSeconds(0.5f);
        InGame.Do("click UI Root/PanelGuide/Guide1/Story");
        InGame.Do("click UI Root/PanelGuide/Guide1/Story/Skip");
        EngineHost.RunSeconds(0.5f);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelGuide));
        Assert.Contains(1, GameRunningData.Instance.FinishedGuideZoneID);
        // Once zone 1 is recorded, OpenGuide(1) is false, so the guide will not open a second
        // time.
        Assert.False(Util.OpenGuide(1));
    }
}
