/*
 * Fills a weapon icon with the name, a star row from the highest owned star id, and a level label.
 * Each part is skipped when its widget is not assigned.
 */
using UnityEngine;

/// <summary>
/// 武器图标（IconPrefab 上的组件）：显示武器名、星级和等级
/// </summary>
public class Weapon : MonoBehaviour
{
    public UILabel weaponName;
    /// <summary>
    /// 子物体按星数命名（"1" "2" ...）
    /// </summary>
    public Transform stars;
    public UILabel weaponLevel;

    /// <summary>
    /// _weaponUpgrades 给出时显示它的等级（FromId），否则显示玩家当前拥有的等级
    /// </summary>
    public void updateUI(WeaponData _weaponData, WeaponUpgrades _weaponUpgrades = null)
    {
        if (weaponName != null)
        {
            weaponName.text = _weaponData.Name;
        }

        if (stars != null)
        {
            int starId = Util.GetCurMaxStarID(true, _weaponData.Id);
            // The owned star id is converted by GetWeaponHeroLevelID to the star count whose child
            // is activated.
            stars.SetChildActiveForStar(Util.GetWeaponHeroLevelID(starId));
        }

        if (weaponLevel != null)
        {
            // A given upgrade row shows its FromId level; otherwise the current highest owned id
            // is shown, and Util.GetLevel converts either id to a number.
            int levelId = _weaponUpgrades != null ? _weaponUpgrades.FromId : Util.GetCurrMaxID(true, _weaponData.Id);
            weaponLevel.text = Util.GetLevel(levelId).ToString();
        }
    }
}
