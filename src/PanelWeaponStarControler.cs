/*
 * Shows the weapon's current star from its highest star ID. Below max star it also shows the
 * fragments held against the number the next star needs.
 */
using UnityEngine;

/// <summary>
/// 武器详情右边的升星页：当前星级和升下一星所需的碎片
/// </summary>
public class PanelWeaponStarControler : MonoBehaviour
{
    public Transform currStar;
    public UILabel fragmentCount;
    public UISlider uislider;

    public void InitUpGradeStar_Weapon(WeaponData _weaponData)
    {
        int curMaxStarId = Util.GetCurMaxStarID(true, _weaponData.Id);
        currStar.SetChildActiveForStar(Util.GetWeaponHeroLevelID(curMaxStarId));

        // 满星时不再需要碎片
        bool maxStar = Util.GetLevel(curMaxStarId) >= Util.GetMaxStar(true, _weaponData.Id);
        fragmentCount.gameObject.SetActive(!maxStar);
        uislider.gameObject.SetActive(!maxStar);
        if (!maxStar)
        {
            int fragment = FragmentUtils.GetWeaponFragment(_weaponData.Id);
            WeaponStarUpgrades data = WeaponControler.Instance.GetWeaponStarUpgradesData(curMaxStarId);
            fragmentCount.text = string.Format(GlobalText.LevelText, fragment, data.Fragment);
            // The requirement comes from the upgrade entry for the current star ID, and the float
            // cast avoids integer division, so 20 of 40 gives 0.5.
            uislider.value = (float)fragment / data.Fragment;
        }
    }
}
