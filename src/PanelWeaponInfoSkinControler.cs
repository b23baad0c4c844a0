using UnityEngine;

/// <summary>
/// 武器详情右边的皮肤页
/// </summary>
public class PanelWeaponInfoSkinControler : MonoBehaviour
{
    public void InitSkin_Weapon(WeaponData _weaponData)
    {
        throw new System.NotImplementedException("issue 7");
    }
}
