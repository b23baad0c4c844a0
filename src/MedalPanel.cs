/// <summary>
/// Chooses which medal page is shown: achievements or daily tasks.
/// </summary>
public enum MedalPanel
{
    ACHIEVEMENT,
    DAILY,
}
