/*
 * Picks and shows gift packs from the GiftDatas table according to what the player already owns.
 * GetHeroGift, GetWeaponGift and ShowAllGift prefer gifts whose hero or weapon is not yet owned
 * and fall back to a wider list when there are none; ShowHeroNotBuy returns only unowned ones. The
 * Show methods pick one record and hand it to ShowGiftDialog, which opens a dialog only for Type 9
 * gifts. The instance is created on first access and can be replaced through the setter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftControler
{
    private static GiftControler m_pIns = null;
    public static GiftControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new GiftControler();
            }
            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    #region 逻辑

    /// <summary>
    /// 判断该推荐哪些英雄礼包
    /// </summary>
    public List<GiftData> GetHeroGift(int heroType = -1)
    {
        // Type 6 gifts carry a hero id in Gift1ExtraData; a heroType other than -1 drops gifts
        // whose hero has a different Type from both lists.
        List<GiftData> heroGifts = new List<GiftData>();
        List<GiftData> heroNotHaveGifts = new List<GiftData>();
        foreach (GiftData _giftData in DataManager.GiftDatas.Objects)
        {
            if (_giftData.Type == 6)
            {
                HeroData _heroData = DataManager.GetBaseHeroData(_giftData.Gift1ExtraData);
                if (heroType != -1)
                {
                    if (_heroData.Type != heroType)
                    {
                        continue;
                    }
                }
                if (!Util.IsHaveHero(_giftData.Gift1ExtraData))
                {
                    heroNotHaveGifts.Add(_giftData);
                }
                heroGifts.Add(_giftData);
            }
        }
        // Unowned heroes take priority; the full list comes back only when every matching hero is
        // owned, and it is empty when no gift matches.
        if (heroNotHaveGifts.Count > 0)
        {
            return heroNotHaveGifts;
        }
        return heroGifts;
    }

    public List<GiftData> GetWeaponGift()
    {
        List<GiftData> weaponGifts = new List<GiftData>();
        List<GiftData> weaponNotHaveGifts = new List<GiftData>();
        foreach (GiftData _giftData in DataManager.GiftDatas.Objects)
        {
            // Type 4 weapon gifts enter only the unowned list; Type 5 gifts other than id 9 form
            // the fallback list and also enter the unowned list when their weapon is not owned.
            if (_giftData.Type == 4 && _giftData.Gift1Type == (int)Item_Type.Weapon)
            {
                if (!Util.IsHaveWeapon(_giftData.Gift1ExtraData))
                {
                    weaponNotHaveGifts.Add(_giftData);
                }
            }
            if (_giftData.Type == 5 && _giftData.Id != 9)
            {
                weaponGifts.Add(_giftData);
                if (_giftData.Gift1Type == (int)Item_Type.Weapon)
                {
                    if (!Util.IsHaveWeapon(_giftData.Gift1ExtraData))
                    {
                        weaponNotHaveGifts.Add(_giftData);
                    }
                }
            }
        }
        // Until LuckyGiftIsBuy is set, gift 1 is added to the unowned list, so the fallback list
        // is returned only after that purchase and when every listed weapon is owned.
        if (!GameRunningData.Instance.LuckyGiftIsBuy)
        {
            GiftData _giftData = DataManager.GiftDatas.GetObject(1);
            weaponNotHaveGifts.Add(_giftData);
        }
        if (weaponNotHaveGifts.Count > 0)
        {
            return weaponNotHaveGifts;
        }
        return weaponGifts;
    }

    /// <summary>
    /// 用于在推荐位置显示没买的英雄礼包
    /// </summary>
    public List<GiftData> ShowHeroNotBuy(int heroType = -1)
    {
        // Same hero filtering as GetHeroGift but with no fallback, so the result is empty when
        // every matching hero is owned.
        List<GiftData> heroNotHaveGifts = new List<GiftData>();
        foreach (GiftData _giftData in DataManager.GiftDatas.Objects)
        {
            if (_giftData.Type == 6)
            {
                HeroData _heroData = DataManager.GetBaseHeroData(_giftData.Gift1ExtraData);
                if (heroType != -1)
                {
                    if (_heroData.Type != heroType)
                    {
                        continue;
                    }
                }
                if (!Util.IsHaveHero(_giftData.Gift1ExtraData))
                {
                    heroNotHaveGifts.Add(_giftData);
                }
            }
        }

        return heroNotHaveGifts;
    }

    public GiftData GetXinShouTeHui(bool show = false, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData _giftData = null;
        // Gift 1 is offered only while LuckyGiftIsBuy is false; otherwise null is returned and
        // nothing is shown.
        if (!GameRunningData.Instance.LuckyGiftIsBuy)
        {
            _giftData = DataManager.GiftDatas.GetObject(1);
        }
        if (show && _giftData != null)
        {
            ShowGiftDialog(_giftData, _sucessCallback, _closeCallback);
        }
        return _giftData;
    }

    public GiftData ShowHeroGift(int heroType = -1, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData _giftData = null;
        // CommonHero picks gift 10 and any other type picks gift 12; the dialog is requested
        // whatever the player owns.
        if (heroType == ZombieType.CommonHero)
        {
            _giftData = DataManager.GiftDatas.GetObject(10);
        }
        else
        {
            _giftData = DataManager.GiftDatas.GetObject(12);
        }
        ShowGiftDialog(_giftData, _sucessCallback, _closeCallback);
        return _giftData;
    }

    public GiftData ShowWeaponGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData _giftData = null;
        float _rate = UnityEngine.Random.value;
        if (_rate < 0.5f)
        {
            _giftData = DataManager.GiftDatas.GetObject(7);
        }
        else
        {
            _giftData = DataManager.GiftDatas.GetObject(7);
        }
        ShowGiftDialog(_giftData, _sucessCallback, _closeCallback);
        return _giftData;
    }

    /// <summary>
    /// 随机查找所有的礼包
    /// </summary>
    public GiftData ShowAllGift()
    {
        GiftData _giftData = null;
        List<GiftData> heroGifts = new List<GiftData>();
        List<GiftData> weaponGifts = new List<GiftData>();
        List<GiftData> weaponNotHaveGifts = new List<GiftData>();
        List<GiftData> heroNotHaveGifts = new List<GiftData>();
        // Sorts every gift into four lists: weapon gifts as in GetWeaponGift, and Type 6 gifts
        // whose unowned subset also requires Gift1Type to be the Hero item type.
        foreach (GiftData _data in DataManager.GiftDatas.Objects)
        {
            if (_data.Type == 4 && _data.Gift1Type == (int)Item_Type.Weapon)
            {
                if (!Util.IsHaveWeapon(_data.Gift1ExtraData))
                {
                    weaponNotHaveGifts.Add(_data);                    
                }
            }
            if (_data.Type == 5 && _data.Id != 9)
            {
                weaponGifts.Add(_data);
                if (_data.Gift1Type == (int)Item_Type.Weapon)
                {
                    if (!Util.IsHaveWeapon(_data.Gift1ExtraData))
                    {
                        weaponNotHaveGifts.Add(_data);                        
                    }                    
                }
            }
            else if (_data.Type == 6)
            {
                heroGifts.Add(_data);
                if (_data.Gift1Type == (int)Item_Type.Hero)
                {
                    if (!Util.IsHaveHero(_data.Gift1ExtraData))
                    {
                        heroNotHaveGifts.Add(_data);                        
                    }
                }
            }
        }
        // With both unowned lists nonempty a coin flip chooses, but an active guideFlag forces the
        // weapon list; with one nonempty the pick comes from it; with none a coin flip chooses
        // between the full hero and weapon lists.
        if (heroNotHaveGifts.Count > 0 && weaponNotHaveGifts.Count > 0)
        {
            if (UnityEngine.Random.value < 0.5f || 
                (GameUIControler.m_pIns != null && GameUIControler.m_pIns.guideFlag))
            {
                // Random.Range with int bounds excludes the upper bound, so the index runs from 0
                // to Count-1; the chosen list needs at least one entry.
                _giftData = weaponNotHaveGifts[UnityEngine.Random.Range(0, weaponNotHaveGifts.Count)];
            }
            else
            {
                _giftData = heroNotHaveGifts[UnityEngine.Random.Range(0, heroNotHaveGifts.Count)];
            }
        }
        else if (heroNotHaveGifts.Count > 0 && weaponNotHaveGifts.Count == 0)
        {
            _giftData = heroNotHaveGifts[UnityEngine.Random.Range(0, heroNotHaveGifts.Count)];
        }
        else if (heroNotHaveGifts.Count == 0 && weaponNotHaveGifts.Count > 0)
        {
            _giftData = weaponNotHaveGifts[UnityEngine.Random.Range(0, weaponNotHaveGifts.Count)];
        }
        else
        {
            if (UnityEngine.Random.value < 0.5f)
            {
                _giftData = heroGifts[UnityEngine.Random.Range(0, heroGifts.Count)];
            }
            else
            {
                _giftData = weaponGifts[UnityEngine.Random.Range(0, weaponGifts.Count)];
            }
        }

        return _giftData;
    }

    #endregion

    /// <summary>
    /// 根据礼包ID查找
    /// </summary>
    public void ShowGiftDialogByID(int giftId, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData _giftData = DataManager.GiftDatas.GetObject(giftId);
        ShowGiftDialog(_giftData, _sucessCallback, _closeCallback);
    }

    public void ShowGiftDialog(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null)
    {
        // Null is ignored, and only Type 9 gifts open the GiftXinBing hud; for other types neither
        // callback is invoked.
        if (giftData == null) return;
        if (giftData.Type == 9)
        {
            Gift gift = HudManager.Instance.OpenHud(HudType.GiftXinBing, false, HudType.None, true).BaseWin as Gift;
            gift.Show(giftData, _sucessCallback, _closeCallback);
        }
    }

    #region 不用

    /// <summary>
    /// Returns false on every call, as does ShowWeaponGiftWhenOpen below.
    /// </summary>
    public bool ShowGiftWhenOpen()
    {
        return false;
    }

    public bool ShowWeaponGiftWhenOpen()
    {
        return false;
    }

    public void ShowExpGift()
    {
    }

    public void ShowFuHuoGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        // Logs and then invokes the close callback at once, so callers waiting on it carry on.
        Debug.LogError("todo：复活提示");
        if (_closeCallback != null)
        {
            _closeCallback();
        }
    }

    public void ShowWUQIGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        List<GiftData> weaponGifts = new List<GiftData>();
        foreach (GiftData _giftData in DataManager.GiftDatas.Objects)
        {
            // Unlike GetWeaponGift, every Type 5 gift is considered, id 9 included, and Gift1Type
            // is not checked; nothing is shown when every weapon is owned.
            if (_giftData.Type == 5)
            {
                if (!Util.IsHaveWeapon(_giftData.Gift1ExtraData))
                {
                    weaponGifts.Add(_giftData);
                }
            }
        }
        if (weaponGifts.Count > 0)
        {
            ShowGiftDialog(weaponGifts[UnityEngine.Random.Range(0, weaponGifts.Count)], _sucessCallback, _closeCallback);
        }
    }
    #endregion
}
