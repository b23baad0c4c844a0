using Xunit;

public class MainScreenTests
{
    [Fact]
    public void LevelShowsTheMainScreenBadgesFromSavedData()
    {
        Game.Session session = Game.Play("{\"ints\":{\"BigWheelTimes\":2}}", "wait 2", "show \"UI Root/Level_PanelMain/Wheel\"");
        Assert.Contains("Prompt \"2/5\"", session.Output);
    }
}
