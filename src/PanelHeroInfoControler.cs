/*
 * Fills the hero detail labels from the hero data. Weapon names show only when the hero has a
 * battle record: either a partner's own record or the current battle hero, when their original IDs
 * match. Weapon labels refresh on each WEAPON_CHANGE_SUCCESS broadcast while the panel is enabled.
 * The change buttons open the weapon change panel with that same record and a slot number.
 */
using Broadcast;
using UnityEngine;

/// <summary>
/// 英雄详情面板：一个已拥有英雄的名字、等级、星级、战力，和它（出战主角或队友）的武器；
/// 1、2号武器位可点开更换武器面板
/// </summary>
public class PanelHeroInfoControler : BaseWin
{
    public UILabel heroName;
    public UILabel heroLevel;
    public Transform stars;
    public UILabel fighting;
    /// <summary>
    /// 三个武器位的武器名
    /// </summary>
    public UILabel[] weapons;

    public HeroData mHeroData;

    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshWeapons);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshWeapons);
    }

    public void InitUI(HeroData _heroData)
    {
        mHeroData = _heroData;

        heroName.text = _heroData.Name;
        heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id)).ToString();
        stars.SetChildActiveForStar(Util.GetWeaponHeroLevelID(Util.GetCurMaxStarID(false, _heroData.Id)));
        fighting.text = HeroControler.Instance.GetCurFinalOverall(_heroData).ToString();
        RefreshWeapons();
    }

    /// <summary>
    /// 出战主角或队友的武器记录；不出战的主角没有
    /// </summary>
    private BattleHeroData GetBattleData()
    {
        // Partners keep their own weapon records. Any other type is compared with the single
        // battle hero by original ID, so an upgraded ID still matches.
        if (mHeroData.Type == ZombieType.CommonPartner)
        {
            return PartnerControler.Instance.GetPartner(mHeroData.Id);
        }
        BattleHeroData hero = GameRunningData.Instance.BattleHero;
        return Util.GetOriginalIDEqual(hero.HeroId, mHeroData.Id) ? hero : null;
    }

    /// <summary>
    /// The unused int parameter lets this method act as the broadcast listener and also be called
    /// directly.
    /// </summary>
    private void RefreshWeapons(int _weaponId = -1)
    {
        BattleHeroData data = GetBattleData();
        for (int i = 0; i < weapons.Length; i++)
        {
            // Labels hide when there is no record, and a null slot or weapon ID 0 shows "-". The
            // record must hold at least as many slots as there are labels.
            BattleWeapon weapon = data == null ? null : data.Weapons[i];
            weapons[i].gameObject.SetActive(data != null);
            weapons[i].text = weapon == null || weapon.WeaponId == 0 ? "-" : DataManager.GetBaseWeaponData(weapon.WeaponId).Name;
        }
    }

    public void ChangeWeapon1()
    {
        ChangeWeapon(1);
    }

    public void ChangeWeapon2()
    {
        ChangeWeapon(2);
    }

    private void ChangeWeapon(int _slot)
    {
        (HudManager.Instance.OpenHud(HudType.PanelChangeWeapon, false, HudType.None, true).BaseWin as PanelHeroWeaponChangeControler)
            .InitUI(GetBattleData(), _slot);
    }
}
