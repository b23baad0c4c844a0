/*
 * Keeps fragment counts per type as one JSON dictionary, stored under HeroFragment or
 * WeaponFragment and keyed by original ID. Every read and write reloads the dictionary from
 * storage, so there is no in-memory copy to fall out of date. AddFragment loads the dictionary,
 * changes one entry and saves the whole dictionary back within the same call. Hero and weapon
 * counts are kept apart only by their storage key.
 */
using System.Collections.Generic;

/// <summary>
/// 英雄、武器碎片。碎片ID = 原始ID*100 + 第几种（1~99），或就是原始ID（第0种）；
/// 同一英雄或武器的各种碎片合在一起计数，按原始ID存。
/// </summary>
public static class FragmentUtils
{
    private const string HeroFragmentKey = "HeroFragment";
    private const string WeaponFragmentKey = "WeaponFragment";

    private static string SaveKey(Fragment_Type _type)
    {
        return _type == Fragment_Type.Hero ? HeroFragmentKey : WeaponFragmentKey;
    }

    private static Dictionary<int, int> LoadFragments(Fragment_Type _type)
    {
        Dictionary<int, int> fragments = GameRunningData.Load<Dictionary<int, int>>(SaveKey(_type));
        if (fragments == null)
        {
            fragments = new Dictionary<int, int>();
        }
        return fragments;
    }

    private static int GetFragment(Fragment_Type _type, int _id)
    {
        int count;
        // A missing key leaves count at 0, so an unknown id reads as zero fragments.
        LoadFragments(_type).TryGetValue(Util.GetOriginalID(_id), out count);
        return count;
    }

    /// <summary>
    /// 碎片对应的英雄或武器原始ID
    /// </summary>
    public static int GetFragmentBaseID(int _fragmentId)
    {
        return Util.GetOriginalID(_fragmentId);
    }

    /// <summary>
    /// 第几种碎片（0 为原始ID本身）
    /// </summary>
    public static int GetWhichFragment(int _fragmentId)
    {
        // Ids above 100 yield their last two digits, so 305 gives 5; ids of 100 or less yield 0,
        // so 7 gives 0.
        return _fragmentId > 100 ? _fragmentId % 100 : 0;
    }

    /// <summary>
    /// 英雄或武器（任意等级、星级的ID）对应的碎片ID
    /// </summary>
    public static int GetFragmentIDByHeroMechID(int _id)
    {
        return Util.GetOriginalID(_id);
    }

    /// <summary>
    /// 拥有的英雄碎片数（任意等级、星级的英雄ID）
    /// </summary>
    public static int GetHeroFragment(int _heroId)
    {
        return GetFragment(Fragment_Type.Hero, _heroId);
    }

    public static int GetWeaponFragment(int _weaponId)
    {
        return GetFragment(Fragment_Type.Weapon, _weaponId);
    }

    /// <summary>
    /// 加碎片（_num 可为负），得到时可弹出提示
    /// </summary>
    public static void AddFragment(Fragment_Type _type, int _fragmentId, int _num, bool _showDialog)
    {
        Dictionary<int, int> fragments = LoadFragments(_type);
        int baseId = GetFragmentBaseID(_fragmentId);
        int count;
        fragments.TryGetValue(baseId, out count);
        // Counts build up under the base id, so every kind of fragment for the same hero or weapon
        // adds to one total.
        fragments[baseId] = count + _num;
        GameRunningData.Save<Dictionary<int, int>>(SaveKey(_type), fragments);

        // Only gains can show the dialog; a zero or negative _num never does. The dialog receives
        // the fragment id as it was passed, not the base id.
        if (_showDialog && _num > 0)
        {
            Item_Type itemType = _type == Fragment_Type.Hero ? Item_Type.CharacterFragment : Item_Type.WeaponFragment;
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowItem(itemType, _fragmentId, _num);
        }
    }
}
