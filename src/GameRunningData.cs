/*
 * Holds the player's save as one object, plus static helpers that work on separate PlayerPrefs
 * keys. Instance loads lazily. The first access deserializes the JSON stored under GameRunningData
 * and falls back to a fresh default object when the key is empty or the JSON fails to parse. Save
 * writes the whole Instance back and flushes PlayerPrefs. LoadData and SaveData handle scalar
 * keys, Load<T> and Save<T> handle JSON keys, and the count helpers build key names by appending a
 * type or level id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// 玩家存档。整个对象以JSON存在一个键（Save()/Load()）；LoadData/SaveData 为单项存档（int、bool，其余存为字符串），
/// Load&lt;T&gt;/Save&lt;T&gt; 为以JSON存的单项（用 System.Text.Json，可读回以int为键的字典）。
/// 新存档：已通关到0（教学关），下一关为1，困难关进度2000100；拥有并出战英雄1与其武器1。
/// </summary>
public class GameRunningData
{
    private const string SaveKey = "GameRunningData";
    private const string TJLTypeCountKey = "TJLTypeCount";
    private const string HardLevelCountKey = "HardLevelCount";

    /// <summary>
    /// System.Text.Json skips public fields by default; IncludeFields makes it save and restore
    /// every public field of this class and of the nested values it holds.
    /// </summary>
    private static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions { IncludeFields = true };

    private static GameRunningData m_pIns = null;
    public static GameRunningData Instance
    {
        get
        {
            if (m_pIns == null)
            {
                // Load sets m_pIns, so this runs once. A direct call to Load later replaces the
                // instance, and any changes not yet saved are lost.
                Load();
            }
            return m_pIns;
        }
    }

    #region 进度
    /// <summary>
    /// 已通关的最高普通关ID。
    /// </summary>
    public int CurrLevel = 0;
    /// <summary>
    /// 已通关的最高困难关ID（2000100+n）。
    /// </summary>
    public int CurrLevel_Hard = 2000100;
    /// <summary>
    /// 正在或将要进入的关卡ID。
    /// </summary>
    public int LevelId = 1;
    /// <summary>
    /// 上一场战斗是否胜利。
    /// </summary>
    public bool LastResult;
    /// <summary>
    /// 每关得星：关卡ID → 三颗星。
    /// </summary>
    public Dictionary<int, bool[]> LevelScore = new Dictionary<int, bool[]>();
    /// <summary>
    /// 特殊关卡得星记录：特殊关ID*100+星。
    /// </summary>
    public List<int> TJLScore = new List<int>();
    #endregion

    #region 货币
    public int GoldSize = 1000;
    public int GemSize = 50;
    #endregion

    #region 英雄与武器
    /// <summary>
    /// 出战的主角。
    /// </summary>
    public BattleHeroData BattleHero = new BattleHeroData
    {
        HeroId = 1,
        Weapons = new BattleWeapon[] { new BattleWeapon { WeaponId = 1 }, null, null },
        EquipIndex = 0
    };
    /// <summary>
    /// 已有的队友，EquipIndex 为 -1 的未上阵。
    /// </summary>
    public List<BattleHeroData> BattleAllPartners = new List<BattleHeroData>();
    /// <summary>
    /// 已拥有的英雄（原始ID）。
    /// </summary>
    public List<int> CharactersBuyFlag = new List<int> { 1 };
    /// <summary>
    /// 已拥有的武器（原始ID）。
    /// </summary>
    public List<int> WeaponsBuyFlag = new List<int> { 1 };
    /// <summary>
    /// 原始ID → 当前等级ID；无记录为一级。
    /// </summary>
    public Dictionary<int, int> HerosUpgradesFlag = new Dictionary<int, int>();
    public Dictionary<int, int> WeaponsUpgradesFlag = new Dictionary<int, int>();
    /// <summary>
    /// 原始ID → 当前星级ID；无记录为表中的默认星级。
    /// </summary>
    public Dictionary<int, int> HerosStarsFlag = new Dictionary<int, int>();
    public Dictionary<int, int> WeaponsStarsFlag = new Dictionary<int, int>();
    /// <summary>
    /// VIP武器加成时间，都记在键1下。
    /// </summary>
    public Dictionary<int, int> Vip_WeaponBuff = new Dictionary<int, int>();
    /// <summary>
    /// VIP武器：武器原始ID → 剩余天数。
    /// </summary>
    public Dictionary<int, int> Vip_WeaponOwn = new Dictionary<int, int>();
    #endregion

    #region 礼包
    public bool LuckyGiftIsBuy;
    public bool FuHuoGiftIsBuy;
    public bool ShouChongGiftIsBuy;
    /// <summary>
    /// 是否打开过每日免费礼包页。
    /// </summary>
    public bool EffectiveUser;
    #endregion

    #region 成就与引导
    public int AchievementKill;
    public int AchievementBoss;
    public float AchievementPlayTime;
    public int AchievementHeroUpgrades;
    public int AchievementWeaponUpgrades;
    /// <summary>
    /// 已领取的成就与荣誉ID。
    /// </summary>
    public List<int> ReceivedAchievement = new List<int>();
    /// <summary>
    /// 已领取的每日任务ID。
    /// </summary>
    public List<int> ReceivedDaily = new List<int>();
    /// <summary>
    /// 是否开启引导。
    /// </summary>
    public bool isGuide = true;
    public List<int> FinishedGuideZoneID = new List<int>();
    #endregion

    #region 设置
    public float soundVolume = 1f;
    /// <summary>
    /// 最近一次取到的服务器时间（yyyy-MM-dd HH:mm:ss）。
    /// </summary>
    public string m_ServerTime = string.Empty;
    #endregion

    #region 整体存取

    public static void Save()
    {
        // This goes through Instance, so calling Save before anything has loaded first loads the
        // stored data and then writes it back.
        PlayerPrefs.SetString(SaveKey, JsonSerializer.Serialize(Instance, m_JsonOptions));
        PlayerPrefs.Save();
    }

    public static void Load()
    {
        GameRunningData data = null;
        string json = PlayerPrefs.GetString(SaveKey, string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                // A corrupt save is logged and replaced by defaults in memory; the old string
                // stays in PlayerPrefs until the next Save overwrites it.
                data = JsonSerializer.Deserialize<GameRunningData>(json, m_JsonOptions);
            }
            catch (Exception e)
            {
                Debug.LogError("GameRunningData.Load: " + e.Message);
            }
        }
        m_pIns = data ?? new GameRunningData();
    }

    #endregion

    #region 单项存取

    public static T LoadData<T>(string _key, T _default = default(T))
    {
        // The default applies only when the key is absent; LoadData("X", 5) with no key X returns
        // 5.
        if (!PlayerPrefs.HasKey(_key))
        {
            return _default;
        }
        Type type = typeof(T);
        object value;
        if (type == typeof(int))
        {
            value = PlayerPrefs.GetInt(_key);
        }
        else if (type == typeof(bool))
        {
            // A bool is stored as an int, with 1 for true, and any nonzero value reads back as
            // true.
            value = PlayerPrefs.GetInt(_key) != 0;
        }
        else
        {
            // Other types are read as a string and converted with the invariant culture, which
            // matches SaveData. A float saved as 1.5 therefore reads back as 1.5 under any locale.
            value = Convert.ChangeType(PlayerPrefs.GetString(_key), type, CultureInfo.InvariantCulture);
        }
        return (T)value;
    }

    public static void SaveData<T>(string _key, T _value)
    {
        object value = _value;
        // The checks test the runtime value. A null reference goes to the string branch, where
        // Convert.ToString turns it into an empty string.
        if (value is int)
        {
            PlayerPrefs.SetInt(_key, (int)value);
        }
        else if (value is bool)
        {
            PlayerPrefs.SetInt(_key, (bool)value ? 1 : 0);
        }
        else
        {
            PlayerPrefs.SetString(_key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        PlayerPrefs.Save();
    }

    public static T Load<T>(string _key, T _default = default(T))
    {
        string json = PlayerPrefs.GetString(_key, string.Empty);
        // A missing key and a parse failure both return _default; only the failure is logged.
        if (string.IsNullOrEmpty(json))
        {
            return _default;
        }
        try
        {
            return JsonSerializer.Deserialize<T>(json, m_JsonOptions);
        }
        catch (Exception e)
        {
            Debug.LogError("GameRunningData.Load<" + typeof(T).Name + ">(" + _key + "): " + e.Message);
            return _default;
        }
    }

    public static void Save<T>(string _key, T _value)
    {
        PlayerPrefs.SetString(_key, JsonSerializer.Serialize(_value, m_JsonOptions));
        PlayerPrefs.Save();
    }

    #endregion

    #region 关卡次数

    /// <summary>
    /// 特殊关卡某类型（Util.GetTJLType，8 为无尽）剩余次数；未记录时为 Util.GetTJLTypeDefaultCount。
    /// </summary>
    public static int GetTJLTypeCount(int _type)
    {
        // The key is the prefix followed by the type number, so type 8 uses "TJLTypeCount8".
        return LoadData(TJLTypeCountKey + _type, Util.GetTJLTypeDefaultCount(_type));
    }

    /// <summary>
    /// 特殊关卡某类型剩余次数加上 _add（可为负）。
    /// </summary>
    public static void SaveTJLTypeCountData(int _type, int _add)
    {
        // This reads, adds and writes. With no saved value and a default of 3, an _add of -1
        // stores 2.
        SaveData(TJLTypeCountKey + _type, GetTJLTypeCount(_type) + _add);
    }

    /// <summary>
    /// 每日刷新：各类型特殊关卡（0~9）的次数恢复为默认次数。
    /// </summary>
    public static void ResetTJLTypeCount()
    {
        // Types 0 through 9 inclusive are overwritten, and counts for any other type keep their
        // values.
        for (int type = 0; type <= 9; type++)
        {
            SaveData(TJLTypeCountKey + type, Util.GetTJLTypeDefaultCount(type));
        }
    }

    /// <summary>
    /// 设定困难关某关剩余次数。
    /// </summary>
    public static void SaveHardLevelCount(int _levelId, int _count)
    {
        // The count is set directly, not added; level 2000105 is stored under
        // "HardLevelCount2000105".
        SaveData(HardLevelCountKey + _levelId, _count);
    }

    #endregion
}
