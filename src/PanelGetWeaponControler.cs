/*
 * Shows a weapon's name and its fragment progress as text and as a slider value; the float cast
 * stops integer division, so 15 of 50 gives 0.3 and not 0.
 */
using UnityEngine;

/// <summary>
/// 获取武器面板：显示一把未拥有的武器和已收集的碎片
/// </summary>
public class PanelGetWeaponControler : BaseWin
{
    public UILabel weaponName;
    public UILabel fragmentCount;
    public UISlider uislider;

    public void InitUI(WeaponData _weaponData)
    {
        weaponName.text = _weaponData.Name;

        int fragment = FragmentUtils.GetWeaponFragment(_weaponData.Id);
        fragmentCount.text = string.Format(GlobalText.LevelText, fragment, _weaponData.FragmentTotal);
        uislider.value = (float)fragment / _weaponData.FragmentTotal;
    }
}
