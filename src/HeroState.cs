/// <summary>
/// The hero's current state. Hero.Init resets it to Normal.
/// </summary>
public enum HeroState
{
    Normal,
    Breaking,
    DaoSkill,
}
