/*
 * Shows a weapon's info on the left. The right side switches between the upgrade, star, inherit
 * and skin pages for the weapon that InitUI stored. While enabled it listens for WEAPON_UPGRADE
 * and saves on every upgrade. It refreshes the left side and the button prompts only when the
 * upgraded weapon matches this one by original ID.
 */
using Broadcast;
using UnityEngine;

/// <summary>
/// 武器详情面板：左边属性，右边默认打开升级页，按页签切到升星、传承、皮肤页
/// </summary>
public class PanelWeaponInfoControler : BaseWin
{
    public PanelweaponInfoUI weaponInfoUI;

    public WeaponData mWeaponData;

    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), OnWeaponUpgrade);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), OnWeaponUpgrade);
    }

    public void InitUI(WeaponData _weaponData)
    {
        mWeaponData = _weaponData;

        weaponInfoUI.InitLeft_Info(_weaponData);
        weaponInfoUI.InitRight_UpgradeLevel(_weaponData);
        RefreshPrompt();
    }

    /// <summary>
    /// 升级后存下新等级（扣钱时已存过一次，等级是之后才记的），刷新左边的等级、战力与提示
    /// </summary>
    private void OnWeaponUpgrade(int _weaponId)
    {
        GameRunningData.Save();
        // Comparing original IDs lets a level-changed ID still match; a null mWeaponData means
        // InitUI hasn't run, so nothing refreshes.
        if (mWeaponData != null && Util.GetOriginalIDEqual(_weaponId, mWeaponData.Id))
        {
            weaponInfoUI.InitLeft_Info(mWeaponData);
            RefreshPrompt();
        }
    }

    private void RefreshPrompt()
    {
        // Passes this weapon's level and star prompt results to the page's main buttons.
        weaponInfoUI.RefreshMainButtonPrompt(WeaponControler.Instance.WeaponLevelPrompt(mWeaponData.Id),
                                             WeaponControler.Instance.WeaponStarPrompt(mWeaponData.Id));
    }

    public void ShowUpgradeLevel()
    {
        weaponInfoUI.InitRight_UpgradeLevel(mWeaponData);
    }

    public void ShowUpgradeStar()
    {
        weaponInfoUI.InitRight_UpgradeStar(mWeaponData);
    }

    public void ShowInherit()
    {
        weaponInfoUI.InitRight_Inherit(mWeaponData);
    }

    public void ShowSkin()
    {
        weaponInfoUI.InitRight_Skin(mWeaponData);
    }
}
