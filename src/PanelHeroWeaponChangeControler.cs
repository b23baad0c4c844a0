/*
 * Lists weapons on enable through the shared list builder, then keeps the record and slot that
 * InitUI passes in. Picking a weapon writes that weapon's current max ID into the slot, saves, and
 * broadcasts WEAPON_CHANGE_SUCCESS so the hero info refreshes. The panel then closes itself.
 */
using Broadcast;
using UnityEngine;

/// <summary>
/// 更换武器面板：给英雄或伙伴的一个武器位换上一把未装备的武器
/// </summary>
public class PanelHeroWeaponChangeControler : BaseWin
{
    public Transform listRoot;

    private BattleHeroData mHero;
    private int mSlot;

    public override void OnEnable()
    {
        base.OnEnable();
        PanelWeaponSelControler.FillWeaponList(listRoot);
    }

    /// <summary>
    /// 要换的是 _hero 的第 _slot 个武器位
    /// </summary>
    public void InitUI(BattleHeroData _hero, int _slot)
    {
        mHero = _hero;
        mSlot = _slot;
    }

    public void RefreshEquipeWeapon(WeaponData _weaponData)
    {
        mHero.Weapons[mSlot] = new BattleWeapon { WeaponId = Util.GetCurrMaxID(true, _weaponData.Id) };
        GameRunningData.Save();
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), _weaponData.Id);
        CloseOwn();
    }
}
