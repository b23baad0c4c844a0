/*
 * Fills the inherit page with the weapon's name, the level taken from its current max ID, and the
 * overall value WeaponControler shows for it.
 */
using UnityEngine;

/// <summary>
/// 武器详情右边的传承页：显示这把武器的名字、等级与战力
/// </summary>
public class PanelWeaponInfoInheritControler : MonoBehaviour
{
    public UILabel weaponName;
    public UILabel weaponLevel;
    public UILabel fighting;

    public void InitInherit_Weapon(WeaponData _weaponData)
    {
        weaponName.text = _weaponData.Name;
        weaponLevel.text = Util.GetLevel(Util.GetCurrMaxID(true, _weaponData.Id)).ToString();
        fighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true).ToString();
    }
}
