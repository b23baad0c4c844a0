/*
 * One-line dialog. ShowTips sets free text, and ShowItem formats a reward as its name and count,
 * or as a level change for Upgrade. ItemName picks the display name: fixed words for currencies,
 * table names for heroes and weapons, the base id's name plus a suffix for fragments, and the enum
 * name for anything else.
 */
using UnityEngine;

/// <summary>
/// 简单提示框：一行文字（提示，或得到的物品），点关闭按钮关掉。
/// </summary>
public class SimpleDialog : BaseWin
{
    public UILabel text;

    private const string GetItemText = "获得{0} x{1}";
    private const string LevelUpText = "等级提升 {0} → {1}";

    public void ShowTips(string _tips)
    {
        text.text = _tips;
    }

    /// <summary>
    /// 显示得到的物品；Item_Type.Upgrade 时 _extraData、_num 为升级前后的玩家等级。
    /// </summary>
    public void ShowItem(Item_Type _type, int _extraData, int _num)
    {
        if (_type == Item_Type.Upgrade)
        {
            // Example: an upgrade from level 4 to 5 shows "等级提升 4 → 5" instead of a count.
            text.text = string.Format(LevelUpText, _extraData, _num);
        }
        else
        {
            text.text = string.Format(GetItemText, ItemName(_type, _extraData), _num);
        }
    }

    private static string ItemName(Item_Type _type, int _extraData)
    {
        switch (_type)
        {
            case Item_Type.Gold:
                return "金币";
            case Item_Type.Gem:
                return "宝石";
            case Item_Type.Experience:
                return "经验";
            case Item_Type.Lottery:
                return "彩票";
            case Item_Type.EndlessGold:
                return "无尽金币";
            case Item_Type.HardLevel:
                return "困难关次数";
            case Item_Type.VipWeaponBuff:
                return "武器加成天数";
            case Item_Type.Character:
                return DataManager.GetBaseHeroData(_extraData).Name;
            case Item_Type.CharacterFragment:
                // Fragment ids are mapped to the base hero or weapon id before the lookup, and 碎片
                // is then appended.
                return DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(_extraData)).Name + "碎片";
            case Item_Type.Weapon:
                return DataManager.GetBaseWeaponData(_extraData).Name;
            case Item_Type.VipWeaponOwn:
                return DataManager.GetBaseWeaponData(_extraData).Name + "天数";
            case Item_Type.WeaponFragment:
                return DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(_extraData)).Name + "碎片";
            default:
                // Unlisted types fall back to the enum member's name.
                return _type.ToString();
        }
    }
}
