/// <summary>
/// One flag for each of the three hero panels an icon script can serve.
/// </summary>
public enum HeroIconScriptPanelFlag
{
    PanelHero,
    PanelChangeHero,
    PanelGetHero,
}
