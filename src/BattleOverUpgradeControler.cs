/// <summary>
/// 战斗结束后的升级界面（HudType.BattleOverUpgrade）：出战主角、它的主副武器和一个上阵队友，
/// 空位为占位（点击弹出武器或队友礼包）。
/// </summary>
public class BattleOverUpgradeControler : BaseWin
{
    public BattleOverUpgradeItem heroItem;
    public BattleOverUpgradeItem weaponItem;
    public BattleOverUpgradeItem weapon2Item;
    public BattleOverUpgradeItem partnerItem;

    /// <summary>
    /// The four slots are refilled each time the window is shown, so they reflect the current
    /// battle hero.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        BattleHeroData hero = GameRunningData.Instance.BattleHero;
        heroItem.InitData(false, hero.HeroId);
        // An empty main weapon slot is passed as -1 and an empty second slot as -2.
        weaponItem.InitData(true, WeaponId(hero.Weapons[0], -1));
        weapon2Item.InitData(true, WeaponId(hero.Weapons[1], -2));
        // The first partner whose EquipIndex is not -1 is taken; if there is none, -1 is passed.
        BattleHeroData partner = GameRunningData.Instance.BattleAllPartners.Find(data => data.EquipIndex != -1);
        partnerItem.InitData(false, partner != null ? partner.HeroId : -1);
    }

    int WeaponId(BattleWeapon _weapon, int _empty)
    {
        // A missing weapon, or one with a WeaponId of 0, counts as empty.
        return (_weapon != null && _weapon.WeaponId != 0) ? _weapon.WeaponId : _empty;
    }

    /// <summary>
    /// Opens the loading Hud and has its Loading window load the Level scene.
    /// </summary>
    public void OnContinue()
    {
        (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
    }
}
