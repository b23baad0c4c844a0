/// <summary>
/// 英雄与队友（Hero.csv），主键为原始ID（1~99）。Type：ZombieType.CommonHero(100) 主角，ZombieType.CommonPartner(200) 队友。
/// DisplayIndex 为0的不显示。PrefabName 为界面里按英雄切换的子节点名。
/// SetBattleSound 为上阵时的语音，BattleWinSound 为过关语音。
/// </summary>
public class HeroData
{
    /// <summary>
    /// Star and level IDs are built from this ID. For example, Id 5 at three stars is 502.
    /// </summary>
    public int Id;
    public string Name;
    /// <summary>
    /// Compared with ZombieType.CommonHero (100) or CommonPartner (200).
    /// </summary>
    public int Type;
    public int DisplayIndex;
    public int DefaultStar;
    public int MaxStar;
    public int FragmentTotal;
    public int FavoriteWeaponID;
    public string PrefabName;
    public string PrefabPath;
    public string UIPrefabPath;
    public string PrefabHeadPath;
    public string PrefabSlotIconPath;
    public string PrefabGiftIconPath;
    public string PrefabShopIconPath;
    public string SetBattleSound;
    public string BattleWinSound;
}
