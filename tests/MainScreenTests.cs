using System;
using Xunit;

public class MainScreenTests
{
    [Fact]
    public void LevelShowsTheMainScreenBadgesFromSavedData()
    {
        // the day's refresh already ran, with 2 spins left of it
        string prefs = "{\"ints\":{\"BigWheelTimes\":2},\"strings\":{\"RefreshEveryDay\":\"" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "\"}}";
        Game.Session session = Game.Play(prefs, "wait 2", "show \"UI Root/Level_PanelMain/Wheel\"");
        Assert.Contains("Prompt \"2/5\"", session.Output);
    }

    [Fact]
    public void ALockedButtonShowsNoBadgeOnTheFirstShow()
    {
        // a new player: endless (from level 6) is locked though its tries are there
        InGame.Begin();
        Assert.DoesNotContain("Prompt", InGame.Do("show \"UI Root/Level_PanelMain/Endless\""));
    }
}
