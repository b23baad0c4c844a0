/*
 * Each test seeds a save through Start, opens a screen from the main menu with Click, then checks
 * GameObjects by path, label texts, GameRunningData and the saved JSON in PlayerPrefs. Click waits
 * one second after each click, so the opened screen is built before the next lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WeaponHeroTests
{
    // a save past level 3 owning heroes 1, 2, partner 81 (weapon 21) and weapons 1, 2, 21, 22
    static void Start(int _playerLevel, string _partnerEquip = "-1", string _gold = "1000")
    {
        // _partnerEquip and _gold go into the JSON as raw text. With "0", the weapon list marks
        // weapon 21 as the partner's equipped weapon, which the first and last tests rely on.
        InGame.Begin(() =>
        {
            PlayerPrefs.SetInt("Player_Level", _playerLevel);
            PlayerPrefs.SetString("GameRunningData", "{\"CurrLevel\":3,\"GoldSize\":" + _gold + ",\"isGuide\":false,"
                + "\"BattleHero\":{\"HeroId\":1,\"Weapons\":[{\"WeaponId\":1},{\"WeaponId\":22},null],\"EquipIndex\":0},"
                + "\"BattleAllPartners\":[{\"HeroId\":81,\"Weapons\":[{\"WeaponId\":21},null,null],\"EquipIndex\":" + _partnerEquip + "}],"
                + "\"CharactersBuyFlag\":[1,2,81],\"WeaponsBuyFlag\":[1,2,21,22]}");
        });
    }

    static void Click(string _path)
    {
        InGame.Do("click " + _path);
        InGame.Do("wait 1");
    }

    static string Text(string _path)
    {
        // A path that is not found throws here, so a missing label fails the test at this call.
        return GameObject.Find(_path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void WeaponListMarksEquipsAndFragmentsAndSendsUnownedToHowToGet()
    {
        Start(5, "0");
        // Weapon 38 is not owned in this save. These twelve fragments show on its entry as 12/40.
        Util.GetItem(Item_Type.WeaponFragment, 38, 12, false);
        Click("UI Root/Level_PanelMain/Weapon");
        Assert.NotNull(GameObject.Find("UI Root/PanelWeapon/List/1/Equiped"));
        Assert.NotNull(GameObject.Find("UI Root/PanelWeapon/List/21/EquipedPartner"));
        Assert.Null(GameObject.Find("UI Root/PanelWeapon/List/2/Equiped"));
        Assert.Equal("12/40", Text("UI Root/PanelWeapon/List/38/Fragment/Count"));
        // An unowned weapon opens the get-weapon screen, not the weapon info screen.
        Click("UI Root/PanelWeapon/List/38");
        Assert.Equal("火焰喷射器", Text("UI Root/PanelGetWeapon/Name"));
        Assert.Null(GameObject.Find("UI Root/PanelWeaponInfo"));
    }

    [Fact]
    public void UpgradeChecksLevelCapThenMoneyThenSpendsAndSaves()
    {
        Start(1);
        Click("UI Root/Level_PanelMain/Weapon");
        Click("UI Root/PanelWeapon/List/1");
        string up = "UI Root/PanelWeaponInfo/Right/UpgradeLevel/Up";
        int gold = GameRunningData.Instance.GoldSize;
        // At player level 1 the level check refuses first, and nothing is spent.
        Click(up);
        Assert.Equal("不能超过玩家等级", Text("UI Root/PanelSimpleDialog/Text"));
        Assert.Equal(gold, GameRunningData.Instance.GoldSize);

        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 5);
        // 79 is one short of the 80 price, so the money check refuses and no upgrade entry is
        // written.
        GameRunningData.Instance.GoldSize = 79;
        Click(up);
        Assert.Equal("金币不足", Text("UI Root/PanelSimpleDialog/Text"));
        Assert.Equal(79, GameRunningData.Instance.GoldSize);
        Assert.False(GameRunningData.Instance.WeaponsUpgradesFlag.ContainsKey(1));

        GameRunningData.Instance.GoldSize = 100;
        // With 100 the upgrade costs 80, leaving 20. The screen then shows level 2 and the next
        // price 160, and the saved JSON gains the weapon's entry.
        Click(up);
        Assert.Equal(20, GameRunningData.Instance.GoldSize);
        Assert.Equal("2/70", Text("UI Root/PanelWeaponInfo/Right/UpgradeLevel/CurrLevel"));
        Assert.Equal("160", Text("UI Root/PanelWeaponInfo/Right/UpgradeLevel/Price/Gold"));
        Assert.Contains("\"WeaponsUpgradesFlag\":{\"1\":101}", PlayerPrefs.GetString("GameRunningData"));
    }

    [Fact]
    public void EquippingAHeroPutsItsFavouriteWeaponInSlotZeroAndKeepsTheOthers()
    {
        Start(5);
        Click("UI Root/Level_PanelMain/Hero");
        // Hero 2 takes slot 0 with its weapon 2 in place of weapon 1, while weapon 22 stays in
        // slot 1.
        Click("UI Root/PanelHero/List/2/Button");
        BattleHeroData hero = GameRunningData.Instance.BattleHero;
        Assert.Equal(2, hero.HeroId);
        Assert.Equal(2, hero.Weapons[0].WeaponId);
        Assert.Equal(22, hero.Weapons[1].WeaponId);
        Assert.NotNull(GameObject.Find("UI Root/PanelHero/List/2/Button/YCZ"));
        Assert.NotNull(GameObject.Find("UI Root/PanelHero/List/1/Button/CZ"));
        Assert.Contains("\"HeroId\":2", PlayerPrefs.GetString("GameRunningData"));
    }

    [Fact]
    public void AnEquippedPartnerShowsAsEquippedAndCountsInFightingPower()
    {
        Start(5);
        int fighting = FightingControler.GetAllFighting();
        Click("UI Root/Level_PanelMain/Partner");
        // Hero 1 has no entry in the partner list, which shows only partner 81 here.
        Assert.Null(GameObject.Find("UI Root/PanelHero/List/1"));
        Click("UI Root/PanelHero/List/81/Button");
        Assert.NotNull(GameObject.Find("UI Root/PanelHero/List/81/Button/QXCZ"));
        // The expected rise is the partner's overall plus the displayed overall of its weapon 21.
        // Unequipping the partner brings the total back.
        int partner = HeroControler.Instance.GetCurFinalOverall(DataManager.GetBaseHeroData(81))
            + WeaponControler.Instance.GetCurDisplayFinalOveall(21, true);
        Assert.Equal(fighting + partner, FightingControler.GetAllFighting());
        Click("UI Root/PanelHero/List/81/Button");
        Assert.NotNull(GameObject.Find("UI Root/PanelHero/List/81/Button/CZ"));
        Assert.Equal(fighting, FightingControler.GetAllFighting());
    }

    [Fact]
    public void PlayerInfoListsOwnedHeroesPartnersAndWeapons()
    {
        Start(5, "0");
        Click("UI Root/Level_PanelMain/UserInfo");
        string root = "UI Root/PanelUserInfo/";
        Assert.Equal(FightingControler.GetAllFighting().ToString(), Text(root + "Fighting"));
        Assert.Equal("阿飞", Text(root + "UserName"));
        Assert.Equal("5", Text(root + "PlayerLevel"));
        foreach (string item in new[] { "Heroes/List/1", "Heroes/List/2", "Partners/List/81", "Weapons/List/1", "Weapons/List/2", "Weapons/List/21" })
        {
            Assert.NotNull(GameObject.Find(root + item));
        }
        // Hero 3 and weapon 38 are not owned in this save, so they get no entries.
        Assert.Null(GameObject.Find(root + "Heroes/List/3"));
        Assert.Null(GameObject.Find(root + "Weapons/List/38"));
    }
}
