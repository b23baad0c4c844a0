/*
 * Plays the game in process through InGame commands, which click UI paths, wait in game seconds
 * and print a panel as text, then checks BattleScene, GameRunningData and the open HUDs. Begin
 * seeds the save through InGame.Begin's setup action, StartFromMap walks the map to a street's
 * Start, and Zombies counts the live enemies of one id. The expected ids, quest targets and life
 * values come from the game's tables.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The world map, starting a level and the battle, as a person plays it.
public class BattleTests
{
    /// <summary>
    /// In these tests CurrLevel n goes with street 1/(n+1): Begin(2) lets 1/3 start level 3 while
    /// 1/4 shows Lock. The partner holds weapon 22 in the first of three slots, the one EquipIndex
    /// 0 picks.
    /// </summary>
    static void Begin(int _currLevel)
    {
        InGame.Begin(() =>
        {
            GameRunningData.Instance.CurrLevel = _currLevel;
            GameRunningData.Instance.BattleAllPartners.Add(new BattleHeroData { HeroId = 82, Weapons = new BattleWeapon[] { new BattleWeapon { WeaponId = 22 }, null, null }, EquipIndex = 0 });
            GameRunningData.Save();
        });
    }

    // the map's start view and Start button, as the player clicks them
    static void StartFromMap(string _street)
    {
        InGame.Do("click UI Root/Level_PanelMain/Map");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/PanelMap/Normal/" + _street);
        InGame.Do("click UI Root/PanelMap/StartView/Start");
        InGame.Do("wait 1");
    }

    static int Zombies(int _id)
    {
        // GetComponentsInChildren skips inactive objects by default, and the Dying filter drops
        // zombies in the middle of dying, so only enemies still fighting are counted.
        return BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>().Count(_z => _z.id == _id && !_z.Dying);
    }

    [Fact]
    public void TheMapStartsALevelWithItsHeroPartnerAndQuestFromTheTables()
    {
        Begin(2);
        InGame.Do("click UI Root/Level_PanelMain/Map");
        InGame.Do("wait 1");
        Assert.Contains("Lock", InGame.Do("show \"UI Root/PanelMap/Normal/1/4\""));
        InGame.Do("click UI Root/PanelMap/Normal/1/3");
        Assert.Contains("Quest \"坚持30秒\"", InGame.Do("show \"UI Root/PanelMap/StartView\""));
        InGame.Do("click UI Root/PanelMap/StartView/Start");
        InGame.Do("wait 1");
        BattleScene scene = BattleScene.Instance;
        Assert.Equal(3, scene.levelData.Id);
        Assert.Equal(1, scene.hero.id);
        Assert.Equal(82, scene.partner.Single().id);
        Assert.Equal(22, ((Hero)scene.partner[0]).weapons[0].WeaponId);
        // IsType checks the exact objective type and returns it cast, so its target can be read.
        Assert.Equal(30f, Assert.IsType<QuestObjective_Survive>(scene.quest.objectives).target);
        string ui = InGame.Do("show \"UI Root/BattleUI\"");
        Assert.Contains("Value \"110/110\"", ui);
        Assert.Contains("PartnerLifeBar", ui);
    }

    [Fact]
    public void APortalFromASpawnersOwnPoolCountsAsSpawned()
    {
        InGame.Begin();
        CharacterSpawner spawner = new GameObject("Spawner").AddComponent<CharacterSpawner>();
        spawner.checkData = true;
        spawner.data = new LevelSpawnerData { ZombieId = 5, Capacity = 1, Count = 1 };
        // After one second a Portal exists and the spawner has turned itself off, so the portal
        // counted as its single spawn.
        EngineHost.RunSeconds(1);
        Assert.NotNull(GameObject.Find("Portal"));
        Assert.False(spawner.enabled);
    }

    [Fact]
    public void WalkingAndFiringThroughLevelOneFinishesItsQuestAndOpensTheResult()
    {
        Begin(0);
        StartFromMap("1/1");
        Assert.Contains("Zombie", InGame.Do("show BattleScene"));
        // Fire toggles continuous firing, and a second click stops it; the waits let each stage
        // clear before Forward moves the hero on.
        InGame.Do("click UI Root/BattleUI/Fire");
        InGame.Do("wait 12");
        InGame.Do("click UI Root/BattleUI/Forward");
        InGame.Do("wait 8");
        InGame.Do("click UI Root/BattleUI/Forward");
        InGame.Do("wait 15");
        Assert.True(BattleScene.Instance.quest.isFinished);
        Assert.True(BattleScene.Instance._hitCounter > 0);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));
    }

    [Fact]
    public void ASpawnerPlacesItsZombiesOnlyAfterTheHeroPassesStartXAndStopsAtCount()
    {
        Begin(0);
        StartFromMap("1/1");
        Hero hero = BattleScene.Instance.GetHero();
        // The huge life keeps the hero alive through the waits, so only the spawner's position
        // rule decides what appears.
        hero.life = 100000f;
        InGame.Do("click UI Root/BattleUI/Fire");
        InGame.Do("wait 12");
        InGame.Do("click UI Root/BattleUI/Fire");
        // stage 0 is cleared, but the hero still stands before the stage 1 spawner's StartX 12
        Assert.Equal(0, Zombies(2));
        // Firing stopped at the previous click, so new zombies are not shot before they are
        // counted; moving the hero just past x 12 lets the spawner begin.
        hero.transform.position = new Vector3(12.5f, -0.5f, 0f);
        InGame.Do("wait 10");
        Assert.Equal(3, Zombies(2));
        // Five more seconds add none, because the spawner stops at its Count of 3.
        InGame.Do("wait 5");
        Assert.Equal(3, Zombies(2));
    }

    [Fact]
    public void AKillCountsAndABossKillCountsTwice()
    {
        Begin(1);
        StartFromMap("1/2");
        int kills = GameRunningData.Instance.AchievementKill;
        BattleScene.Instance.enemiesRoot.GetComponentInChildren<Zombie>().TakeDamage(1000f);
        Assert.Equal(kills + 1, GameRunningData.Instance.AchievementKill);
        Assert.Equal(0, GameRunningData.Instance.AchievementBoss);
        // The boss is borrowed from the pool and wired up by hand: it is placed under enemiesRoot,
        // given id 3, initialised, and then killed through Die.
        Zombie boss = PoolManager.Instance.BorrowResource("Prefab/Battle/Boss").GetComponent<Zombie>();
        boss.transform.parent = BattleScene.Instance.enemiesRoot;
        boss.id = 3;
        boss.Init(null);
        boss.Die();
        // The boss adds once to each counter, and its death finishes the level's objective.
        Assert.Equal(kills + 2, GameRunningData.Instance.AchievementKill);
        Assert.Equal(1, GameRunningData.Instance.AchievementBoss);
        Assert.True(BattleScene.Instance.quest.objectives.isFinished);
    }

    [Fact]
    public void TheHerosDeathReachesGameOverAndEndsTheRunLost()
    {
        Begin(0);
        StartFromMap("1/1");
        // the hero stands without firing until the zombies kill it
        InGame.Do("wait 40");
        Hero hero = BattleScene.Instance.GetHero();
        Assert.True(hero.Dying);
        Assert.Equal(1, BattleScene.Instance.heroDieTime);
        Assert.False(hero.gameObject.activeSelf);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));
        // LastResult false records the run as lost.
        Assert.False(GameRunningData.Instance.LastResult);
    }
}
