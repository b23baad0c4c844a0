/*
 * Builds the weapon icon list from pooled icons; the weapon change panel uses the same static
 * builder. Owned weapons come first, in WeaponControler's order. After them comes each table
 * weapon that Util reports as not owned, and the indices keep counting across both groups.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器列表面板：已拥有的在前，未拥有的另起一行在后
/// </summary>
public class PanelWeaponSelControler : BaseWin
{
    public const string WeaponIconFilePath = "Prefab/UI/WeaponIcon";

    public Transform listRoot;

    /// <summary>
    /// 最后点开详情的武器在列表中的位置
    /// </summary>
    public int currId;

    public override void OnEnable()
    {
        base.OnEnable();
        FillWeaponList(listRoot);
    }

    /// <summary>
    /// 在 _root 下放所有武器的图标（名字为武器ID）
    /// </summary>
    public static void FillWeaponList(Transform _root)
    {
        _root.DestroyAllChild();
        List<WeaponData> own = WeaponControler.Instance.getAllBuyWeaponData();
        int index = 0;
        foreach (WeaponData data in own)
        {
            AddIcon(_root, index++, data, false);
        }
        foreach (WeaponData data in DataManager.Weapons.Objects)
        {
            if (!Util.IsHaveWeapon(data.Id))
            {
                // Every unowned icon gets the same flag, which is true when the owned count is
                // odd; e.g. 3 owned weapons give true.
                AddIcon(_root, index++, data, own.Count % 2 == 1);
            }
        }
    }

    private static void AddIcon(Transform _root, int _index, WeaponData _data, bool _isNextLine)
    {
        Transform icon = PoolManager.Instance.BorrowResource(WeaponIconFilePath).transform;
        _root.AttachChild(icon);
        icon.name = _data.Id.ToString();
        icon.GetComponent<WeaponIconScript>().InitData(_index, _data, _isNextLine);
    }
}
