/*
 * Open seeds a save at level 5 with the guide off and a chosen number of tries for TJL type 1,
 * then clicks the main screen's TJL button. Both tests then start gold level 1000101 from that
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The special-levels screen (TJL): the gold level, its tries and its result.
public class SpecialLevelTests
{
    static void Open(int _tries)
    {
        InGame.Begin(() =>
        {
            PlayerPrefs.SetString("GameRunningData", "{\"CurrLevel\":5,\"isGuide\":false}");
            // Stamped with the current time, so the day's refresh counts as already run and does
            // not replace the seeded tries.
            PlayerPrefs.SetString("RefreshEveryDay", System.DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            PlayerPrefs.SetInt("TJLTypeCount1", _tries);
        });
        InGame.Do("click UI Root/Level_PanelMain/TJL");
    }

    [Fact]
    public void TheGoldLevelStartsFromItsScreenAndItsResultPaysTheGoldForATry()
    {
        Open(3);
        Assert.Contains("Name \"金币关\"\n    Times \"3/3\"", InGame.Do("show UI Root/PanelTJL/List"));
        int gold = GameRunningData.Instance.GoldSize;
        InGame.Do("click UI Root/PanelTJL/List/1000101/Start");
        InGame.Do("wait 2");
        InGame.Do("click UI Root/BattleUI/Fire");
        InGame.Do("wait 40");
        // The amount paid is read back from the gold record. It must lie between 1 and the level's
        // reward gold, be shown on the result and be added to the gold once. The tries then drop
        // from 3 to 2.
        int paid = GameRunningData.Load<Dictionary<int, int>>("GoldLevel_Record")[1000101];
        Assert.InRange(paid, 1, DataManager.LevelRewads.Objects.Find(_data => _data.LevelId == 1000101).Gold);
        Assert.Contains("Coin \"" + paid + "\"", InGame.Do("show UI Root/PanelBattleStats/Gold"));
        Assert.Equal(gold + paid, GameRunningData.Instance.GoldSize);
        Assert.Equal(2, GameRunningData.GetTJLTypeCount(1));
    }

    [Fact]
    public void WithNoTriesLeftStartShowsTheTipAndStartsNothing()
    {
        Open(0);
        InGame.Do("click UI Root/PanelTJL/List/1000101/Start");
        Assert.Equal(GlobalText.NotEnoughTimes, GameObject.Find("UI Root/PanelSimpleDialog/Text").GetComponent<UILabel>().text);
        InGame.Do("wait 2");
        Assert.Null(BattleScene.Instance);
    }
}
