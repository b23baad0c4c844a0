using System;
using System.Collections.Generic;

/// <summary>
/// 武器列表、升级升星提示、装备与由升级表算出的显示数值（HeroControler 的武器版）。
/// </summary>
public class WeaponControler
{
    private static WeaponControler m_pIns = null;
    public static WeaponControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new WeaponControler();
            }
            return m_pIns;
        }
    }

    #region 获取显示

    /// <summary>
    /// 取所有已经买的武器（表中顺序）
    /// </summary>
    public List<WeaponData> getAllBuyWeaponData()
    {
        List<WeaponData> _listOwn = new List<WeaponData>();
        foreach (WeaponData _data in DataManager.Weapons.Objects)
        {
            if (Util.IsHaveWeapon(_data.Id))
            {
                _listOwn.Add(_data);
            }
        }
        return _listOwn;
    }

    /// <summary>
    /// 装备着的武器里有可升级的。武器开放（WeaponOpenLevel）前不提示。
    /// </summary>
    public bool GetEquipedPrompt_Level()
    {
        // No prompt is shown before weapons open.
        if (GameRunningData.Instance.CurrLevel < Util.WeaponOpenLevel)
        {
            return false;
        }
        foreach (WeaponData _data in getAllBuyWeaponData())
        {
            // Only weapons worn by the hero or a fielded partner count.
            if (GetWeaponEquipState(_data.Id) != -1 && WeaponLevelPrompt(_data.Id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 装备着的武器里有可升星的
    /// </summary>
    public bool GetEquipedPrompt_Star()
    {
        if (GameRunningData.Instance.CurrLevel < Util.WeaponOpenLevel)
        {
            return false;
        }
        foreach (WeaponData _data in getAllBuyWeaponData())
        {
            if (GetWeaponEquipState(_data.Id) != -1 && WeaponStarPrompt(_data.Id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 已拥有、未满星、碎片够升下一星
    /// </summary>
    public bool WeaponStarPrompt(int weaponId)
    {
        if (!Util.IsHaveWeapon(weaponId))
        {
            return false;
        }
        int _nowStarId = Util.GetCurMaxStarID(true, weaponId);
        int _nowStar = Util.GetLevel(_nowStarId);
        // The max-star check comes before looking up the next star row.
        if (_nowStar >= Util.GetMaxStar(true, weaponId))
        {
            return false;
        }
        WeaponStarUpgrades _nextData = GetWeaponStarUpgradesData(_nowStarId);
        // A missing row means there is no further star. Fragments are counted for the row's
        // FromId.
        if (_nextData != null &&
            FragmentUtils.GetWeaponFragment(_nextData.FromId) >= _nextData.Fragment)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 已拥有、等级低于玩家等级、未满级、钱够升下一级
    /// </summary>
    public bool WeaponLevelPrompt(int weaponId)
    {
        if (!Util.IsHaveWeapon(weaponId))
        {
            return false;
        }
        int _nowLevelId = Util.GetCurrMaxID(true, weaponId);
        int _nowLevel = Util.GetLevel(_nowLevelId);
        // A weapon's level is capped at the player's level, which defaults to 1.
        if (_nowLevel >= GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1)) // 当前最大等级
        {
            return false;
        }
        WeaponUpgrades _nextWeapon = DataManager.WeaponUpgrades.GetObject(_nowLevelId);
        // ToId 0 marks the last level row.
        if (_nextWeapon.ToId != 0 && Util.CanBuy(_nextWeapon.Gold, _nextWeapon.Gems))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 当前等级的单发平均伤害
    /// </summary>
    public int GetCurDisplayFinalDamage(WeaponData weaponData)
    {
        WeaponUpgrades _upgradeData = GetOwnMaxWeaponOtherData(weaponData.Id);
        // This is the truncated mean. For example, 10 and 15 give 12.
        return (int)((_upgradeData.DamageMin + _upgradeData.DamageMax) / 2f);
    }

    /// <summary>
    /// 弹夹容量
    /// </summary>
    public int GetCurDisplayFinalAmmo(WeaponData weaponData)
    {
        return weaponData.AmmoCapacity;
    }

    /// <summary>
    /// 每秒射击次数，保留一位小数
    /// </summary>
    public float GetCurDisplayFinalRate(WeaponData weaponData)
    {
        // For example, Cooldown 0.3 gives 3.3.
        return (float)Math.Round(1f / weaponData.Cooldown, 1);
    }

    /// <summary>
    /// 综合战力：每秒伤害。currMax 时 weaponID 为任意ID，取拥有的当前等级；否则 weaponID 即等级ID。
    /// </summary>
    public int GetCurDisplayFinalOveall(int weaponID, bool currMax)
    {
        WeaponData _weaponData = DataManager.GetBaseWeaponData(weaponID);
        WeaponUpgrades _upgradeData = GetOwnMaxWeaponOtherData(weaponID, currMax);
        // For example, damage 10 to 15 with Cooldown 0.5 gives 12.5 / 0.5 = 25.
        return (int)((_upgradeData.DamageMin + _upgradeData.DamageMax) / 2f / _weaponData.Cooldown);
    }

    /// <summary>
    /// 获取当前最后一级的升级数据
    /// </summary>
    public WeaponUpgrades GetOwnMaxWeaponOtherData(int weaponID, bool currMax = true)
    {
        if (currMax)
        {
            // Any id of the weapon is mapped to its current highest level id.
            weaponID = Util.GetCurrMaxID(true, weaponID);
        }
        return DataManager.WeaponUpgrades.GetObject(weaponID);
    }

    /// <summary>
    /// 星级ID对应的升星数据（升到下一星）
    /// </summary>
    public WeaponStarUpgrades GetWeaponStarUpgradesData(int starId)
    {
        return DataManager.WeaponStarUpgrades.GetObject(starId);
    }
    #endregion

    #region 装备

    /// <summary>
    /// 1 主角装备着，2 上阵队友装备着，-1 没装备
    /// </summary>
    public int GetWeaponEquipState(int weaponId)
    {
        foreach (BattleWeapon weapon in GameRunningData.Instance.BattleHero.Weapons)
        {
            // Stored ids are level ids (see EquipWeapon), so they are matched with
            // GetOriginalIDEqual rather than ==.
            if (weapon != null && weapon.WeaponId != 0 && Util.GetOriginalIDEqual(weapon.WeaponId, weaponId))
            {
                // The hero is checked first, so 1 wins over 2.
                return 1;
            }
        }
        foreach (BattleHeroData partner in GameRunningData.Instance.BattleAllPartners)
        {
            // Partners with EquipIndex -1 are not fielded and are skipped.
            if (partner.EquipIndex == -1)
            {
                continue;
            }
            foreach (BattleWeapon weapon in partner.Weapons)
            {
                if (weapon != null && weapon.WeaponId != 0 && Util.GetOriginalIDEqual(weapon.WeaponId, weaponId))
                {
                    return 2;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 主角装备这把武器：放进第一个空位（0号位为主角自带武器，出战时总被换回），没有空位不装备
    /// </summary>
    public void EquipWeapon(int weaponId)
    {
        // A weapon a partner wears can still be added to the hero.
        if (GetWeaponEquipState(weaponId) == 1)
        {
            return;
        }
        BattleWeapon[] weapons = GameRunningData.Instance.BattleHero.Weapons;
        // A null slot or one with id 0 counts as empty.
        int slot = Array.FindIndex(weapons, w => w == null || w.WeaponId == 0);
        if (slot != -1)
        {
            // The stored id is the current level id, not the base id.
            weapons[slot] = new BattleWeapon { WeaponId = Util.GetCurrMaxID(true, weaponId) };
        }
    }
    #endregion
}
