/*
 * Replaces whatever sits under weaponRoot with a pooled copy of the weapon's icon prefab, and lets
 * its Weapon component draw the weapon data next to the name label.
 */
using UnityEngine;

/// <summary>
/// 武器详情右边的皮肤页：显示这把武器的图标与名字
/// </summary>
public class PanelWeaponInfoSkinControler : MonoBehaviour
{
    public Transform weaponRoot;
    public UILabel weaponName;

    public void InitSkin_Weapon(WeaponData _weaponData)
    {
        weaponName.text = _weaponData.Name;

        weaponRoot.DestroyAllChild();
        Transform weapon = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
        weaponRoot.AttachChild(weapon, true);
        weapon.GetComponent<Weapon>().updateUI(_weaponData, null);
    }
}
