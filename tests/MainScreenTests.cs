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
}
