/*
 * Answers hero screen queries: which heroes of a type are listed and owned, whether any of them
 * can be levelled or starred up, and each hero's stats at its current highest level and star. The
 * listing feeds the prompt checks. Each stat getter fetches an upgrade record through
 * GetOwnMaxHeroOtherData and a star record through Util's star id, then combines level, both
 * records' values and a fixed growth with Util.ParameterFormula.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class HeroControler
{
    private static HeroControler m_pIns = null;
    public static HeroControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new HeroControler();
            }
            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    #region 获取显示

    public List<HeroData> GetAllHeroDataShouldShow(int _heroType = ZombieType.CommonHero)
    {
        List<HeroData> _list = new List<HeroData>();
        foreach (HeroData _data in DataManager.Heroes.Objects)
        {
            // Only heroes of the given type with a nonzero DisplayIndex are listed.
            if (_data.Type == _heroType && _data.DisplayIndex != 0)
            {
                _list.Add(_data);
            }
        }

        // Ascending DisplayIndex by subtraction: indexes 3, 1, 2 come out 1, 2, 3; List.Sort is
        // not stable, so heroes with equal indexes may swap.
        _list.Sort((HeroData w1, HeroData w2) =>
        {
            return w1.DisplayIndex - w2.DisplayIndex;
        });

        return _list;
    }

    /// <summary>
    /// 取所有已经买的英雄
    /// </summary>
    public List<HeroData> getAllBuyHeroData(int _heroType = ZombieType.CommonHero)
    {
        List<HeroData> _listOwn = new List<HeroData>();
        List<HeroData> _listAll = GetAllHeroDataShouldShow(_heroType);
        // Keeps the display order produced by GetAllHeroDataShouldShow.
        foreach (HeroData _data in _listAll)
        {
            if (Util.IsHaveHero(_data.Id))
            {
                _listOwn.Add(_data);
            }
        }
        return _listOwn;
    }

    public bool GetPrompt_Level(int _heroType = ZombieType.CommonHero)
    {
        // Prompts stay off for heroes below CurrLevel 1 and for partners below CurrLevel 2; other
        // types are not gated.
        if (_heroType == ZombieType.CommonHero && GameRunningData.Instance.CurrLevel < 1)
        {
            return false;
        }
        if (_heroType == ZombieType.CommonPartner && GameRunningData.Instance.CurrLevel < 2)
        {
            return false;
        }
        List<HeroData> _listAll = GetAllHeroDataShouldShow(_heroType);
        // Returns on the first hero that needs a prompt.
        foreach (HeroData _data in _listAll)
        {
            if (HeroLevelPrompt(_data.Id))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetPrompt_Star(int _heroType = ZombieType.CommonHero)
    {
        if (_heroType == ZombieType.CommonHero && GameRunningData.Instance.CurrLevel < 1)
        {
            return false;
        }
        if (_heroType == ZombieType.CommonPartner && GameRunningData.Instance.CurrLevel < 2)
        {
            return false;
        }
        List<HeroData> _listAll = GetAllHeroDataShouldShow(_heroType);
        foreach (HeroData _data in _listAll)
        {
            if (HeroStarPrompt(_data.Id))
            {
                return true;
            }
        }
        return false;
    }

    public bool HeroStarPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        // The current star id is read as a star count through Util.GetLevel; a hero at its max
        // star gets no prompt.
        int _nextStarId = Util.GetCurMaxStarID(false, heroId);
        int _nowStar = Util.GetLevel(_nextStarId);
        if (_nowStar >= Util.GetMaxStar(false, heroId))
        {
            return false;
        }
        HeroStarUprades _nextData = DataManager.HeroStarUpgrades.GetObject(_nextStarId);
        // Prompts when the fragments owned for the upgrade's FromId cover its Fragment cost; a
        // missing upgrade record gives no prompt.
        if (_nextData != null &&
            FragmentUtils.GetHeroFragment(_nextData.FromId) >= _nextData.Fragment)
        {
            return true;
        }
        return false;
    }

    public bool HeroLevelPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        int _nextId = Util.GetCurrMaxID(false, heroId);
        int _nowLevel = Util.GetLevel(_nextId);
        // Hero level may not exceed the saved player level, which defaults to 1 when none is
        // stored.
        if (_nowLevel >= GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1)) // 当前最大等级
        {
            return false;
        }
        // 实现武器升级不弹
        if (heroId != Util.GetWeaponHeroID(heroId, Util.HeroMaxLevel)) // 70 武器和战士
        {
            // Reached only for heroes whose id differs from Util.GetWeaponHeroID at HeroMaxLevel;
            // the next upgrade record supplies the gold and gem cost checked by CanBuy.
            HeroUpgrades _nextHero = DataManager.HeroUpgrades.GetObject(_nextId);
            if (Util.CanBuy(_nextHero.Gold, _nextHero.Gems))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 获取当前最高等级英雄的显示伤害
    /// </summary>
    public int GetCurDisplayFinalDamage(HeroData heroData)
    {
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int _currMaxLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        // Level, upgrade value, star value and fixed growth go into Util.ParameterFormula; the int
        // cast drops the fraction, so 152.9 becomes 152. The display getters below follow the same
        // pattern with their own fields.
        return (int)Util.ParameterFormula(_currMaxLevel, _upgradeData.DisplayDamage, _starData.DisplayDamage,
            _starData.DamageFixedGrowth);
    }

    

    public int GetCurDisplayFinalLife(HeroData heroData) 
    {
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int _currMaxLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        return (int)Util.ParameterFormula(_currMaxLevel, _upgradeData.DisplayHealth, _starData.DisplayHealth,
            _starData.LifeFixedGrowth);
    }

    public int GetCurDisplayFinalArmor(HeroData heroData)
    {
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int _currMaxLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        return (int)Util.ParameterFormula(_currMaxLevel, _upgradeData.DisplayArmor, _starData.DisplayArmor,
            _starData.ArmorFixedGrowth);
    }

    public int GetCurDisplayFinalSpeed(HeroData heroData) 
    {
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int _currMaxLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        return (int)Util.ParameterFormula(_currMaxLevel, _upgradeData.DisplaySpeed, _starData.DisplaySpeed,
            _starData.MoveSpeedFixedGrowth);
    }

    public int GetCurFinalOverall(HeroData heroData)
    {
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int _currMaxLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        return (int)Util.ParameterFormula(_currMaxLevel, _upgradeData.DisplayOverall, _starData.DisplayOverall,
            _starData.OverallFixedGrowth);
    }

    public int GetCurFinalDamage(HeroData heroData)
    {
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int _currMaxLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        // Uses the raw Damage fields rather than the display ones.
        return (int)Util.ParameterFormula(_currMaxLevel, _upgradeData.Damage, _starData.Damage,
            _starData.DamageFixedGrowth);
    }

    /// <summary>
    /// 获取当前最高等级英雄的生命
    /// </summary>
    public float GetCurFinalLife(int heroID)
    {
        // heroID is used as given: the upgrade record is looked up by it directly and the level is
        // read from it, so callers pass a level-specific upgrade id rather than a base hero id.
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroID, false);
        int _currMaxLevel = Util.GetLevel(heroID);
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroID);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        return Util.ParameterFormula(_currMaxLevel, _upgradeData.LifeMax, _starData.Life,
            _starData.LifeFixedGrowth);
    }

    public float GetCurFinalSpeed(HeroData heroData)
    {
        HeroUpgrades _upgradeData = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int _currMaxLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int _currMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_currMaxStarId);
        // Returns float, so unlike the display getters the result is not truncated.
        return Util.ParameterFormula(_currMaxLevel, _upgradeData.MoveSpeed, _starData.MoveSpeed,
            _starData.MoveSpeedFixedGrowth);
    }

    /// <summary>
    /// 获取当前最后一级的除了生命的数据
    /// </summary>
    public HeroUpgrades GetOwnMaxHeroOtherData(int heroID, bool currMax = true)
    {
        // With currMax the base hero id is first mapped to the id of its current highest upgrade;
        // without it heroID is taken as an upgrade id.
        if (currMax) 
        {
            heroID = Util.GetCurrMaxID(false, heroID);
        }

        return DataManager.HeroUpgrades.GetObject(heroID);
    }
    #endregion
}
