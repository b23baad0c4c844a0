/*
 * Tracks a 30-slot daily award cycle per VIP tier and grants the award for the current slot. The
 * cycle position is a counter per VIP id, kept in a dictionary saved under DailyAward_LastWitch;
 * CurrDay maps that counter to a slot from 1 to 30. getDaily reports the claim, marks the tier as
 * received, advances the counter, clears the cached day and gives the item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyAwardsControler
{
    private static DailyAwardsControler m_pIns = null;
    /// <summary>
    /// Per-tier cached day for VIP ids 1 to 3; -1 means not cached, so CurrDay reads storage.
    /// </summary>
    int CurrDay1;
    int CurrDay2;
    int CurrDay3;
    public static DailyAwardsControler Instance
    {    
        get 
        {
            if (m_pIns == null)
            {
                m_pIns = new DailyAwardsControler();
            }
            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    public DailyAwardsControler()
    {
        CurrDay1 = -1;
        CurrDay2 = -1;
        CurrDay3 = -1;
    }

    public int CurrDay(int _vipId)
    {
        int _day = -1;
        switch(_vipId)
        {
            case 1:
                _day = CurrDay1;
                break;
            case 2:
                _day = CurrDay2;
                break;
            case 3:
                _day = CurrDay3;
                break;

        }
        if(_day != -1)
            return _day;

        // Missing storage yields a fresh dictionary, and a VIP id with no entry starts at 1 and is
        // saved right away.
        Dictionary<int,int> _Dictionary = GameRunningData.Load<Dictionary<int,int>>(Pref_Key.DailyAward_LastWitch.ToString(),null);
        if(_Dictionary == null)
        {
            _Dictionary = new Dictionary<int,int>();
        }

        if(!_Dictionary.TryGetValue(_vipId,out _day))
        {
            _day = 1;
            _Dictionary[_vipId] = _day;
            GameRunningData.Save<Dictionary<int,int>>(Pref_Key.DailyAward_LastWitch.ToString(), _Dictionary);
        }
        // Maps the stored counter into 1..30 with wrap-around: 1 gives 1, 30 gives 30, 31 gives 1,
        // 45 gives 15.
        _day = (_day + 29)%30 + 1;

        return _day;
    }

    public void ResetCurrDay(int _vipId)
    {
        switch(_vipId)
        {
            case 1:
                CurrDay1 = -1;
                break;
            case 2:
                CurrDay2 = -1;
                break;
            case 3:
                CurrDay3 = -1;
                break;
        }
    }
    public DailyAwardsData getCurrSlotData(int currVIPID)
    {
        int currSlot = CurrDay(currVIPID);
        foreach (DailyAwardsData data in DataManager.DailyAwardsDatas.Objects)
        {
            // Award ids encode tier and slot as tier*100 + slot, so id 215 matches VIP 2, slot 15;
            // no match returns null.
            if (data.Id / 100 == currVIPID && currSlot == data.Id % 100)
            {
                return data;
            }
        }
        return null; 
    }

    public DailyAwardsData getLastSlotData(int currVIPID)
    {
        // Steps back one slot with wrap-around: slot 1 becomes 30, slot 16 becomes 15.
        int currSlot = CurrDay(currVIPID) -1 ;
        currSlot = (currSlot + 29)%30 + 1;
        foreach(DailyAwardsData data in DataManager.DailyAwardsDatas.Objects)
        {
            if(data.Id / 100 == currVIPID && currSlot == data.Id % 100)
            {
                return data;
            }
        }
        return null; 
    }

    public void getDaily(int currVIPID)
    {
        DailyAwardsData data = getCurrSlotData(currVIPID);
        // The analytics event depends on the VIP id: 0, 1 and 2 each report a different event,
        // other ids report none.
        if (currVIPID == 0)
        {
            CollectInfoManager.GetDailyAwardSuccess(data.Id.ToString());
        }
        else if (currVIPID == 1)
        {
            CollectInfoManager.GetBronzeAwardSuccess(data.Id.ToString());
        }
        else if (currVIPID == 2)
        {
            CollectInfoManager.GetSilverAwardSuccess(data.Id.ToString());
        }

        Dictionary<int,bool> hasReceiveList = GameRunningData.Load<Dictionary<int,bool>>(Pref_Key.DailyAward_HasReceived.ToString(),null) ?? new Dictionary<int,bool>();
        hasReceiveList[currVIPID] = true;
        GameRunningData.Save<Dictionary<int,bool>>(Pref_Key.DailyAward_HasReceived.ToString(), hasReceiveList);

        // getCurrSlotData above went through CurrDay, which saves an entry for this VIP id when it
        // has none, so the increment finds its key.
        Dictionary<int,int> LastWitchDictionary = GameRunningData.Load<Dictionary<int,int>>(Pref_Key.DailyAward_LastWitch.ToString(),null);
        LastWitchDictionary[currVIPID] = LastWitchDictionary[currVIPID] +1;
        GameRunningData.Save<Dictionary<int,int>>(Pref_Key.DailyAward_LastWitch.ToString(), LastWitchDictionary);

        // Clears the cached day so the next CurrDay call reads the advanced counter.
        ResetCurrDay(currVIPID);

        ItemUIData newItem = new ItemUIData(data);

        Util.GetItem(newItem.Type, newItem.ExtraData, newItem.Num, true, HudType.PanelDailyAwards);
        AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
    }
}
