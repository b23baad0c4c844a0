using UnityEngine;

/// <summary>
/// 武器详情面板：左边属性，右边默认打开升级页
/// </summary>
public class PanelWeaponInfoControler : BaseWin
{
    public PanelweaponInfoUI weaponInfoUI;

    public WeaponData mWeaponData;

    public void InitUI(WeaponData _weaponData)
    {
        mWeaponData = _weaponData;

        weaponInfoUI.InitLeft_Info(_weaponData);
        weaponInfoUI.InitRight_UpgradeLevel(_weaponData);
        weaponInfoUI.RefreshMainButtonPrompt(WeaponControler.Instance.WeaponLevelPrompt(_weaponData.Id),
                                             WeaponControler.Instance.WeaponStarPrompt(_weaponData.Id));
    }
}
