using UnityEngine;

/// <summary>
/// 武器详情右边的传承页
/// </summary>
public class PanelWeaponInfoInheritControler : MonoBehaviour
{
    public void InitInherit_Weapon(WeaponData _weaponData)
    {
        throw new System.NotImplementedException("issue 7");
    }
}
