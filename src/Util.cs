/*
 * Static helpers that hold game rules and tie gameplay data to the UI: number and time formatting,
 * random picks, ID arithmetic, reward granting, effect attachment and hero preview setup. Weapon
 * and hero IDs follow one scheme: a base ID from 1 to 99, and upgraded or starred variants written
 * as base*100 + (level-1). GetOriginalID, GetWeaponHeroID, GetWeaponHeroLevelID and GetLevel
 * convert between the two forms, and most other methods call them. GetItem is the central reward
 * entry point: it changes GameRunningData.Instance or saved prefs, may call itself for duplicates
 * and bundled gifts, and then saves and broadcasts HUD refresh messages.
 * CoroutineDestroyExtraPrefab and DestroyExtraPrefab share the per-object _ExtraPrefab dictionary,
 * so each prefab path is attached at most once per scene object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public static class Util
{
    #region 公式相关
    //武器
    public const int WeaponMaxLevel = 70;
    //英雄
    public const int HeroMaxLevel = 70;
    //角色
    public const int MaxLevel = 70;

    public const int HardlevelOpenLevel = 10;

    public const int WeaponOpenLevel = 3;
    public const int HeroOpenLevel = 1;
    public const int PartnerOpenLevel = 2;
    public const int SlotOpenLevel = 2;
    /// <summary>
    /// 每日奖励开启等级
    /// </summary>
    public const int DailyAwardsOpenLevel = 3;


    //对区域锁相关进行处理
    public const int LockZoneId = 8;
    //击破败家子的缩放比例
    public const float breakTimeScale_KZ = 1.25f;
    public const float breakTimeScale_BKZ = 0.75f;

    public const float levelFightingEasy = 0.3f;
    public const float levelFightingHard = -.1f;

    public const int SlotRewardRequireTime = 10;
    public const int HardLevelDefaultCount = 3;
    public const int SurviveShieldCount = 5;
    #endregion

    /// <summary>
    /// 小数转百分比
    /// </summary>
    /// <param name="f"></param>
    /// <returns></returns>
    public static string ToPercentage(float f)
    {
        // The 0.0001 is added before truncating, so a value stored just under its true value does
        // not lose a percent. Example: 0.25 gives 25.01, cast to 25, so the result is "25%".
        return ((int)((f+0.0001f) * 100)) + "%";
    }

    //将秒数换算成时分秒
    public static string ToTimeMinutes(int seconds, bool showHour = false)
    {
        // The hour form is used when seconds exceed 3600 or the caller forces it. Example: 3725
        // gives 3725/3600 = 1 hour, 3725%3600/60 = 2 minutes and 3725%60 = 5 seconds, so the
        // result is "01:02:05".
        if (seconds > 3600 || showHour)
        {
            int hour = seconds / 3600;
            int restMinute = seconds % 3600 / 60;
            int restSecond = seconds % 60;
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, restMinute, restSecond);
        }
        else
        {
            int minute = seconds / 60;
            int restSecond = seconds % 60;
            return string.Format("{0:D2}:{1:D2}", minute, restSecond);
        }
    }

    // 返回数字的中文格式
    public static string NumToString(int x)
    {
        string[] Str = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
        // Only 0 to 10 have a Chinese numeral here. Any larger value returns an empty string.
        if (x < Str.Length)
        {
            return Str[x];
        }
        else
        {
            return string.Empty;
        }
    }


    #region 随机

    public static List<int> GetRandomNumber(int min, int max, int count)
    {
        List<int> all = new List<int>();

        // The range is inclusive at both ends, so min=1 and max=5 yields five candidates.
        for (int i = min; i <= max; i++)
        {
            all.Add(i);
        }

        return GetRandomNumber(all, count);
    }

    public static List<T> GetRandomNumber<T>(List<T> all, int count)
    {
        // The method returns null when the list is null or holds fewer items than requested, so
        // callers must handle null as well as a list.
        if (all == null || all.Count < count)
        {
            return null;
        }

        List<T> result = new List<T>();

        //随机记录
        List<int> randomList = new List<int>();
        // randomList holds indices into all that have not been picked yet, which keeps the picks
        // free of repeats.
        for (int i = 0; i < all.Count; i++)
        {
            randomList.Add(i);
        }
        int length = randomList.Count;
        for (int i = 1; i <= count; i++)
        {
            // Range(int,int) excludes its upper bound, so n is always a valid position in the
            // shrinking index list.
            int n = UnityEngine.Random.Range(0, (length));
            int index = randomList[n];
            result.Add(all[index]);

            // Remove works on a value, not a position. Each index value appears only once, so this
            // removes exactly the entry that was just picked.
            randomList.Remove(index);
            length = randomList.Count;
        }
        return result;
    }

    #endregion


    #region 特殊关卡数据处理

    /// <summary>
    /// 计算特殊关卡的类型
    /// </summary>
    /// <param name="TJLLevelId">1000101</param>
    /// <returns>TJL=0~9</returns>
    public static int GetTJLType(int TJLLevelId)
    {
        // Any ID below 1000000 returns -100 to mark it as not a special level.
        if (TJLLevelId < 1000000) return -100;
        // The hundreds digit of the last three digits is the type. Example: 1000101 % 1000 = 101,
        // and 101 / 100 = 1.
        return (TJLLevelId % 1000) / 100;
    }

    /// <summary>
    /// 获取原始ID
    /// </summary>
    /// <returns></returns>
    public static int GetOriginalID(int currentID)
    {
        // IDs from 1 to 99 are already base IDs. An ID above 100 drops its last two digits: 1204 /
        // 100 = 12. The values 100, 0 and negatives are logged and return -1.
        if (currentID > 0 && currentID < 100)
        {
            return currentID;
        }
        else if (currentID > 100)
        {
            return currentID / 100;
        }
        else
        {
            UnityEngine.Debug.LogError("Error ID" + currentID);
            return -1;
        }
    }

    /// <summary>
    /// 获取敌人生成ID
    /// </summary>
    /// <returns></returns>
    public static int GetHardLevelSpawnID(int currentID)
    {
        // IDs up to 2000100 are returned unchanged. Larger IDs are reduced modulo 20001. Example:
        // 2000101 - 20001*100 = 1.
        if (currentID > 0 && currentID < 2000101)
        {
            return currentID;
        }
        else if (currentID > 2000100)
        {
            return currentID % 20001;
        }
        else
        {
            UnityEngine.Debug.LogError("Error ID" + currentID);
            return -1;
        }
    }
    /// <summary>
    /// 判断区域是否被锁了
    /// </summary>
    /// <param name="zoneID"></param>
    /// <returns></returns>
    public static bool ZoneIsLock(int zoneID)
    {
        // Every zone whose ID is at or above LockZoneId counts as locked.
        return zoneID >= LockZoneId;
    }

    #endregion



    /// <summary>
    /// 比较原始ID是否相同
    /// </summary>
    /// <returns></returns>
    public static bool GetOriginalIDEqual(int id, int otherId)
    {
        // Two IDs are equal here when they share a base ID, whatever their level or star suffix.
        // Example: 12 and 1204 compare equal.
        return GetOriginalID(id) == GetOriginalID(otherId);
    }


    /// <summary>
    /// 根据用户传入的分隔符分割字符床，并转换为Int数组
    /// </summary>
    /// <param name="src">需要分割的源数据</param>
    /// <param name="_split">分隔符</param>
    /// <returns>转换后Int数组</returns>
    public static int[] GetIntArrayFromString(this string src, char _split = ',')
    {
        // A null or empty input is logged and returns null rather than an empty array.
        if (String.IsNullOrEmpty(src))
        {
            UnityEngine.Debug.LogError("IntArray is null!!!");
            return null;
        }

        string[] strArray = src.Split(_split);
        int[] result = new int[strArray.Length];

        for (int i = 0; i < strArray.Length; i++)
        {
            // If TryParse fails, it leaves the element at 0. So "1,,x,4" yields [1,0,0,4], and the
            // array length always matches the number of split parts.
            int.TryParse(strArray[i], out result[i]);
        }

        return result;
    }
    /// <summary>
    /// 根据用户传入的分隔符分割字符床，并转换为String数组
    /// </summary>
    /// <param name="src">需要分割的源数据</param>
    /// <param name="_split">分隔符</param>
    /// <returns>转换后String数组</returns>
    public static string[] GetStringArrayFromString(this string src, char _split = ',')
    {
        if (String.IsNullOrEmpty(src))
        {
            UnityEngine.Debug.LogError("StringArray is null!!!");
            return null;
        }

        string[] strArray = src.Split(_split);
        string[] result = new string[strArray.Length];

        for (int i = 0; i < strArray.Length; i++)
        {
            // The split parts are copied one by one into a second array of the same length.
            result[i] = strArray[i];
        }

        return result;
    }
    /// <summary>
    /// 根据用户传入的分隔符分割字符床，并转换为Float数组
    /// </summary>
    /// <param name="src">需要分割的源数据</param>
    /// <param name="_split">分隔符</param>
    /// <returns>转换后Float数组</returns>
    public static float[] GetFloatArrayFromString(string src, char _split = ',')
    {
        if (String.IsNullOrEmpty(src))
        {
            UnityEngine.Debug.LogError("IntArray is null!!!");
            return null;
        }

        string[] strArray = src.Split(_split);
        float[] result = new float[strArray.Length];

        for (int i = 0; i < strArray.Length; i++)
        {
            float.TryParse(strArray[i], out result[i]);
        }

        return result;
    }

    /// <summary>
    /// 开启指导
    /// </summary>
    public static bool OpenGuide(int ZoneID)
    {
        // Nothing opens when the guide is switched off or the zone's guide has already finished.
        // Otherwise the result comes from the guide panel's StartGuideZoneByID.
        if (!GameRunningData.Instance.isGuide || GameRunningData.Instance.FinishedGuideZoneID.Contains(ZoneID))
            return false;
        return (HudManager.Instance.OpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).StartGuideZoneByID(ZoneID);
    }

    /// <summary>
    /// 当前武器英雄的Max Level
    /// </summary>
    /// <param name="currentID"></param>
    /// <returns></returns>
    public static int GetCurrMaxID(bool isWeapon, int currentID)
    {
        // The stored upgrade map is keyed by base ID. The method returns the highest upgraded ID
        // on record, or the base ID itself (level 1) when there is no entry.
        if (isWeapon)
        {
            int recordID = GetOriginalID(currentID);
            int weaponMaxID;
            if (GameRunningData.Instance.WeaponsUpgradesFlag.TryGetValue(recordID, out weaponMaxID))
            {
                recordID = weaponMaxID;
            }
            return recordID;
        }
        else
        {
            int recordID = GetOriginalID(currentID);
            int heroMaxID;
            if (GameRunningData.Instance.HerosUpgradesFlag.TryGetValue(recordID, out heroMaxID))
            {
                recordID = heroMaxID;
            }
            return recordID;
        }
    }

    /// <summary>
    /// 当前武器Hero Max Star
    /// </summary>
    /// <param name="currentID"></param>
    /// <returns></returns>
    public static int GetCurMaxStarID(bool isWeapon, int currentID)
    {
        if (isWeapon)
        {
            int recordID = GetOriginalID(currentID);
            int weaponStarID;
            // When a star ID is stored it is returned as is. The else branch builds one from the
            // item's DefaultStar using the same base*100 + (star-1) encoding.
            if (GameRunningData.Instance.WeaponsStarsFlag.TryGetValue(recordID, out weaponStarID))
            {
            }
            else
            {
                WeaponData data = DataManager.GetBaseWeaponData(recordID);
                weaponStarID = GetWeaponHeroID(currentID, data.DefaultStar);
            }
            return weaponStarID;
        }
        else
        {
            int recordID = GetOriginalID(currentID);
            int heroStarID;
            if (GameRunningData.Instance.HerosStarsFlag.TryGetValue(recordID, out heroStarID))
            {
            }
            else
            {
                HeroData data = DataManager.GetBaseHeroData(recordID);
                heroStarID = GetWeaponHeroID(currentID, data.DefaultStar);
            }
            return heroStarID;
        }
    }

    /// <summary>
    /// 获取ID
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetWeaponHeroID(int id, int level)
    {
        // This is the inverse of GetOriginalID and GetWeaponHeroLevelID. Level 1 is the bare base
        // ID. Example: id 12 at level 5 gives 12*100 + 4 = 1204, and GetWeaponHeroLevelID(1204)
        // returns 5 again.
        if (level == 1)
        {
            return GetOriginalID(id);
        }
        return GetOriginalID(id) * 100 + (level - 1);
    }

    /// <summary>
    /// 武器英雄最大星级
    /// </summary>
    /// <param name="isWeapon"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetMaxStar(bool isWeapon, int id)
    {
        if (isWeapon)
        {
            // The id goes to the data lookup as given, without GetOriginalID, so callers pass a
            // base ID.
            WeaponData data = DataManager.GetBaseWeaponData(id);
            return data.MaxStar;
        }
        else
        {
            HeroData data = DataManager.GetBaseHeroData(id);
            return data.MaxStar;
        }
    }

    public static int GetCurLevelStarCount(int LevelID)
    {
        int starCount = 0;
        bool[] stars = new bool[3];
        // TryGetValue replaces the preallocated array. A level with no saved score counts 0 stars,
        // and otherwise each true flag adds one.
        if (GameRunningData.Instance.LevelScore.TryGetValue(LevelID, out stars))
        {
            foreach (bool star in stars)
            {
                starCount += star ? 1 : 0;
            }
        }
        return starCount;
    }

    /// <summary>
    /// （ levelParam + starParam*(等级-1) + 星级 ）* 10 /10
    /// </summary>
    /// <param name="level"></param>
    /// <param name="levelParam"></param>
    /// <param name="starParam"></param>
    /// <param name="starFixedGrowth"></param>
    /// <param name="retInt"></param>
    /// <returns></returns>
    public static float ParameterFormula(int level, float levelParam, float starParam, float starFixedGrowth, bool retInt = false)
    {
        // The result is truncated toward zero to one decimal place. Example: level 2, levelParam
        // 10, starParam 1.25 and starFixedGrowth 0.5 give 11.75, then 117, then 11.7, or 11 when
        // retInt is set. The return type stays float either way.
        float ret = levelParam + starParam * (level - 1) + starFixedGrowth;
        int temp = (int)(ret * 10);
        ret = (float)temp / 10;
        return retInt ? (int)ret : ret;
    }

    public static void ShowTime(string tip = "")
    {
    }

    /// <summary>
    /// 武器英雄对应的ID
    /// </summary>
    /// <param name="currentID"></param>
    /// <returns></returns>
    public static int GetWeaponHeroLevelID(int currentID)
    {
        // IDs from 1 to 99 are level 1. Above 100, the last two digits plus one give the level,
        // clamped to 1..MaxLevel: 1204 gives 5. The values 100, 0 and negatives are logged and
        // return -1.
        if (currentID > 0 && currentID < 100)
        {
            return 1;
        }
        else if (currentID > 100)
        {
            int retID = currentID % 100 + 1;
            return Mathf.Clamp(retID, 1, Util.MaxLevel);
        }
        else
        {
            Debug.LogError("Error ID" + currentID);
            return -1;
        }
    }
    /// <summary>
    /// 显示等级
    /// </summary>
    /// <returns></returns>
    public static int GetLevel(int currentID)
    {
        // Unlike GetWeaponHeroLevelID, this does no clamping or error logging. Any ID below 100,
        // including 0 and negatives, reads as level 1.
        return currentID < 100 ? 1 : (currentID % 100 + 1);
    }

    public static bool IsInScreen(Transform t)
    {
        // Only the horizontal distance to the camera is checked. Anything within 5 world units on
        // x counts as on screen, whatever its y.
        if (Mathf.Abs(t.position.x - CameraManager.Instance.transform.position.x) > 5f)
            return false;
        return true;
    }

    public static bool CanBuy(int Gold, int Gem)
    {
        if (GameRunningData.Instance.GoldSize < Gold)
            return false;
        if (GameRunningData.Instance.GemSize < Gem)
            return false;
        return true;
    }
    public static bool CanBuy(PriceItem _price)
    {
        // An item priced in real money is never affordable through this check, even if its gold
        // and gem prices are covered.
        if (_price.Money > 0)
            return false;
        return CanBuy(_price.GoldSize, _price.GemSize);
    }
    public static BuyData GetBuyDataByGem(int Gem)
    {
        // Gem becomes the player's shortfall. Packages 1 to 5 are scanned in order, and the first
        // one that covers the shortfall is returned. Example: needing 120 with 50 in hand leaves a
        // shortfall of 70. If nothing covers it, package 5 is returned. If the player already has
        // enough, the shortfall is zero or less and the first package found is returned.
        Gem -= GameRunningData.Instance.GemSize;
        for (int i = 1; i <= 5; i++)
        {
            BuyData buydata = DataManager.GetBuyDataByID(i);
            if (buydata != null && Gem <= buydata.Gem)
            {
                return buydata;
            }
        }
        return DataManager.GetBuyDataByID(5);
    }

    public static float CalWeaponDamage(WeaponData _weaponData)
    {
        WeaponUpgrades wu = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponData.Id, true);
        // This is the mean of minimum and maximum damage per cooldown, using the best owned
        // upgrade of the weapon. Example: min 10, max 20 and cooldown 0.5 give 15 / 0.5 = 30.
        return (wu.DamageMax + wu.DamageMin) / 2.0f / _weaponData.Cooldown;
    }

    public static int GetCurrentTime()
    {
        // Because the date is written year first, then month, then day, later dates always give
        // larger integers, so plain integer comparison orders them.
        return int.Parse(ServerTime.Instance.GetTime(false).ToString("yyyyMMdd"));
    }

    public static bool GetTimeRefreshEveryDay(string saveKey, int hour, int minu)
    {
        // The stored value is in seconds and is scaled to milliseconds for the conversion. A
        // missing key loads as 0.
        long lastTime = GameRunningData.LoadData(saveKey, 0L);
        DateTime lastDateTime = DateTimeExtension.ConvertLongDateTime(lastTime * 1000L);
        // The cutoff is hour:minu on the day of the last refresh. If the last refresh came after
        // that moment, the cutoff moves to the next day. Example: with hour 5, a refresh at 08:00
        // sets the next cutoff to 05:00 the following day, and a refresh at 03:00 sets it to 05:00
        // the same day.
        DateTime cutDateTime = new DateTime(lastDateTime.Year, lastDateTime.Month, lastDateTime.Day, hour, minu, 0);
        if (lastDateTime > cutDateTime)
        {
            cutDateTime += new TimeSpan(1, 0, 0, 0);
        }
        if (ServerTime.Instance.GetTime(false) > cutDateTime)
        {
            // The method saves the current server time as the new last refresh before returning
            // true, so one call per cutoff reports true.
            GameRunningData.SaveData(saveKey, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000);
            return true;
        }
        return false;
    }


    public static int WeaponHeroToFragment(bool isWeapon, int id)
    {
        int star = 1;
        if (isWeapon)
        {
            WeaponData weapondata = DataManager.GetBaseWeaponData(id);
            star = weapondata.DefaultStar;
        }
        else
        {
            HeroData herodata = DataManager.GetBaseHeroData(id);
            star = herodata.DefaultStar;
        }
        int count = 0;
        // The fragment count depends on the item's default star: 1→5, 2→10, 3→20, 4→30, 5→40. Any
        // other star value gives 0.
        switch (star)
        {
            case 1:
                count = 5;
                break;
            case 2:
                count = 10;
                break;
            case 3:
                count = 20;
                break;
            case 4:
                count = 30;
                break;
            case 5:
                count = 40;
                break;
        }
        return count;
    }

    public static void GetGoldAndGem(int gold, int gem)
    {
        // Negative amounts subtract. The new totals are saved before the HUD refresh broadcasts go
        // out.
        GameRunningData.Instance.GoldSize += gold;
        GameRunningData.Instance.GemSize += gem;
        GameRunningData.Save();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
    }

    public static void GetItem(SlotData slot, bool showDialog = true, HudType sourceHud = HudType.None)
    {
        // The slot's Type is cast straight to Item_Type, so slot data must use the same numbering.
        GetItem((Item_Type)slot.Type, slot.ExtraData, slot.Amount, showDialog, sourceHud);
    }

    public static void GetItem(Item_Type type, int ExtraData, int Num, bool showDialog = true, HudType sourceHud = HudType.None)
    {
        // A zero amount returns at once, so nothing is saved, shown or broadcast.
        if (Num == 0)
            return;

        switch (type)
        {
            case Item_Type.Gold:
                GameRunningData.Instance.GoldSize += Num;
                AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1.0f);
                break;
            case Item_Type.Gem:
                GameRunningData.Instance.GemSize += Num;
                AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f, 1.0f);
                break;
            case Item_Type.WeaponFragment:
                // AddFragment runs for any amount, but collection stats are logged only for gains.
                // The fragment broadcast carries the fragment ID.
                FragmentUtils.AddFragment(Fragment_Type.Weapon, ExtraData, Num, showDialog);
                if (Num > 0)
                {
                    WeaponData data = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(ExtraData));
                    CollectInfoManager.GetWeaponPart(new[] { data.Name, ExtraData.ToString() });
                }
                BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_FRAGMENT_GET.ToString(), ExtraData);
                break;
            case Item_Type.CharacterFragment:
                FragmentUtils.AddFragment(Fragment_Type.Hero, ExtraData, Num, showDialog);
                if (Num > 0)
                {
                    HeroData data = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(ExtraData));
                    CollectInfoManager.GetRoleDNA(new[] { data.Name, ExtraData.ToString(), Num.ToString() });
                }
                BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_FRAGMENT_GET.ToString(), ExtraData);
                break;
            case Item_Type.Character:
                // Any level form of the ID is reduced to the base ID first. Num is not used to
                // grant more than one unit here; it only reaches the final dialog.
                ExtraData = GetOriginalID(ExtraData);
                if (IsHaveHero(ExtraData))
                {
                    // A hero the player already owns turns into fragments, using the star-based
                    // count from WeaponHeroToFragment. The nested call handles the fragments, and
                    // showDialog is then cleared so this outer call shows no second dialog.
                    int fragNum = WeaponHeroToFragment(false, ExtraData);
                    int fragID = FragmentUtils.GetFragmentIDByHeroMechID(ExtraData);
                    GetItem(Item_Type.CharacterFragment, fragID, fragNum, showDialog);
                    showDialog = false;
                }
                else
                {
                    GameRunningData.Instance.CharactersBuyFlag.Add(ExtraData);
                    HeroData data = DataManager.GetBaseHeroData(ExtraData);
                    CollectInfoManager.GetRoleSuccess(new[] { data.Name });
                    if (data.Type == ZombieType.CommonHero)
                    {
                        // 自动设为战斗英雄
                        // 设置自带武器
                        GameRunningData.Instance.BattleHero.HeroId = ExtraData;
                        int favoriteID = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId).FavoriteWeaponID;
                        GameRunningData.Instance.WeaponsBuyFlag.Remove(GetOriginalID(favoriteID));
                        GameRunningData.Instance.WeaponsBuyFlag.Add(GetOriginalID(favoriteID));
                        GameRunningData.Instance.BattleHero.Weapons[0] = new BattleWeapon() { WeaponId = GetCurrMaxID(true, favoriteID) };
                    }
                    else if (data.Type == ZombieType.CommonPartner)
                    {
                        // 不会自动设为战斗英雄
                        // 设置自带武器
                        GameRunningData.Instance.WeaponsBuyFlag.Add(data.FavoriteWeaponID);
                        PartnerControler.Instance.AddNewPartner(ExtraData);
                    }
                    AudioManager.PlaySound(AudioManager.GainGoodFilePath, 0.1f, 1.0f);
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_BUY_SUCCESS.ToString(), ExtraData);
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
                }
                break;
            case Item_Type.Weapon:
                ExtraData = GetOriginalID(ExtraData);
                // A weapon the player already owns turns into fragments, in the same way as
                // duplicate heroes above.
                if (IsHaveWeapon(ExtraData))
                {
                    int fragNum = WeaponHeroToFragment(true, ExtraData);
                    int fragID = FragmentUtils.GetFragmentIDByHeroMechID(ExtraData);
                    GetItem(Item_Type.WeaponFragment, fragID, fragNum, showDialog);
                    showDialog = false;
                }
                else
                {
                    GameRunningData.Instance.WeaponsBuyFlag.Add(ExtraData);
                    WeaponData data = DataManager.GetBaseWeaponData(ExtraData);
                    CollectInfoManager.GetWeaponSuccess(new[] { data.Name });
                    // 自动装备新武器
                    WeaponControler.Instance.EquipWeapon(ExtraData);
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), ExtraData);
                    AudioManager.PlaySound(AudioManager.GainGoodFilePath, 0.1f, 1.0f);
                }
                break;
            case Item_Type.Experience:
                int curExperience = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
                curExperience += Num;
                GameRunningData.SaveData(Pref_Key.Player_Experience.ToString(), curExperience);
                // The level is read before PlayerLevelUp so the dialog can show the jump from old
                // to new level, which may span several levels. The generic item dialog at the end
                // skips Experience.
                int curLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
                PlayerLevelUp();
                int newLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
                if (newLevel > curLevel && showDialog)
                {
                    (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowItem(Item_Type.Upgrade, curLevel, newLevel);
                }
                break;
            case Item_Type.HardLevel:
                if (ExtraData != 0)
                {
                    // The count is clamped to 0..3 before saving. An ExtraData of 0 is ignored,
                    // although the save and broadcasts below still run.
                    Num = Mathf.Clamp(Num, 0, 3);
                    GameRunningData.SaveHardLevelCount(ExtraData, Num);
                }
                break;
            case Item_Type.Lottery:
                // The counter starts from 1 when unset and rises by exactly one, whatever Num is.
                int lot = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
                GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), lot + 1);
                break;
            case Item_Type.EndlessGold:
                int goldEndless = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0);
                GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), goldEndless + Num);
                break;
            case Item_Type.VipWeaponBuff:
                int ooo;
                // Key 1 holds the running total, and each grant adds Num to it.
                if (GameRunningData.Instance.Vip_WeaponBuff.TryGetValue(1, out ooo))
                {
                    GameRunningData.Instance.Vip_WeaponBuff[1] = ooo + Num;
                }
                else
                {
                    GameRunningData.Instance.Vip_WeaponBuff.Add(1, Num);
                }
                GameRunningData.Save();
                break;
            case Item_Type.VipWeaponOwn:
                ExtraData = GetOriginalID(ExtraData);
                // A weapon not yet owned is granted at the player's current level, through the
                // level-encoded upgrade ID, and equipped. PlayerLevelUp later keeps Vip_WeaponOwn
                // weapons at the player's level.
                if (!IsHaveWeapon(ExtraData))
                {
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), ExtraData);
                    int curLev = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
                    if (curLev > 1)
                    {
                        GameRunningData.Instance.WeaponsUpgradesFlag[ExtraData] = GetWeaponHeroID(ExtraData, curLev);
                    }
                    GameRunningData.Instance.WeaponsBuyFlag.Add(ExtraData);
                    WeaponControler.Instance.EquipWeapon(ExtraData);
                }
                // The count in Vip_WeaponOwn grows by Num whether or not the weapon was newly
                // granted.
                if (GameRunningData.Instance.Vip_WeaponOwn.ContainsKey(ExtraData))
                {
                    GameRunningData.Instance.Vip_WeaponOwn[ExtraData] = GameRunningData.Instance.Vip_WeaponOwn[ExtraData] + Num;
                }
                else
                {
                    GameRunningData.Instance.Vip_WeaponOwn.Add(ExtraData, Num);
                }
                GameRunningData.Save();
                break;
            case Item_Type.VIP:
                Dictionary<int, GiftData> id2data = new Dictionary<int, GiftData>();
                List<GiftData> giftList = DataManager.GiftDatas.Objects;
                foreach (GiftData giftData in giftList)
                {
                    // Only gift rows whose Type has base ID 8 are gathered. They are keyed by the
                    // last two digits of Type, so 803 is stored under 3. A later row with the same
                    // key overwrites an earlier one.
                    if (GetOriginalID(giftData.Type) == 8)
                    {
                        int vipID = giftData.Type % 100;
                        id2data[vipID] = giftData;
                    }
                }
                //特殊性在于添加的是VIP数据，同时可能在添加之前已经拥有VIP，
                //要根据ExtraData以及VIP的剩余时间来确定VIP的数据，
                GiftData gdata = null;
                if (!id2data.TryGetValue(ExtraData, out gdata))
                {
                    // An unknown VIP ID returns early, so the dialogs, save and broadcasts below
                    // are all skipped.
                    Debug.Log("Can't find vip data in Gift.csv:vipId=" + ExtraData);
                    return;
                }
                //根据VIP数据，从VIPControler获取剩余时间，之后与礼包时长叠加，重设VIP时间
                int remainTime = VipControler.Instance.GetVIPLeft((VIPFLAG)ExtraData);
                // The new duration adds to any VIP time still left, rather than replacing it.
                int newTime = remainTime + gdata.Gift4Amount;

                GameRunningData.SaveData(VipControler.Instance.GetSaveKey((VIPFLAG)ExtraData), newTime);
                GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.BuyVIPSuccess, gdata.Name));

                // The two bundled gifts go through GetItem again, each with its own dialog, save
                // and broadcasts, before this call finishes.
                Util.GetItem((Item_Type)gdata.Gift1Type, gdata.Gift1ExtraData, gdata.Gift1Amount, true);
                Util.GetItem((Item_Type)gdata.Gift2Type, gdata.Gift2ExtraData, gdata.Gift2Amount, true);

                AudioManager.PlaySound(AudioManager.GainGoodFilePath, 0.1f, 1.0f);
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TOP_VIP.ToString());

                break;
            default:
                // An unhandled type returns without saving or broadcasting.
                return;
        }
        // When the daily awards panel is the source, the daily award dialog opens even if
        // showDialog is false.
        if (sourceHud == HudType.PanelDailyAwards)
        {
            (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowDailyAward(true);
        }
        else
        {
            // Experience and fragment grants are left out here because those paths show their own
            // dialogs.
            if (showDialog && type != Item_Type.Experience && type != Item_Type.WeaponFragment && type != Item_Type.CharacterFragment)
            {
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowItem(type, ExtraData, Num);
            }
        }


        // Every handled grant ends by saving and refreshing fighting power, currency and system
        // prompt displays.
        GameRunningData.Save();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
    }

    private static void PlayerLevelUp()
    {
        int curExperience = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
        int curLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);

        // The method raises the level one step per call and recurses while enough experience
        // remains, stopping at MaxLevel or when no upgrade data exists. The entry for the current
        // level gives the experience needed to leave it, and any leftover carries over. Example:
        // level 4 with 250 experience, needing 100 at level 4 and 200 at level 5, ends at level 5
        // with 150 left.
        if (curLevel < Util.MaxLevel)
        {
            PlayerUpgradesData nextdata = DataManager.PlayerUpgrades.GetObject(curLevel);
            if (nextdata != null && curExperience >= nextdata.Experience)
            {
                curLevel += 1;
                curExperience -= nextdata.Experience;
                GameRunningData.SaveData(Pref_Key.Player_Experience.ToString(), curExperience);
                GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), curLevel);
                CollectInfoManager.Player_Level(curLevel.ToString());
                BroadcastMsg.Instance.Broadcast(MSG_HUD.LEVEL_UPGRADE.ToString());
                PlayerLevelUp();    // 直到不能再升为止
            }
        }
        // This tail runs in every recursive frame, so it executes once per level gained plus once
        // more.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());

        foreach (int key in GameRunningData.Instance.Vip_WeaponOwn.Keys)
        {
            // Every positive key in Vip_WeaponOwn has its upgrade ID set to match the player's
            // level as now saved.
            if (key > 0)
            {
                int curLev = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
                GameRunningData.Instance.WeaponsUpgradesFlag[key] = GetWeaponHeroID(key, curLev);
            }
        }
    }

    /// <summary>
    /// 特殊关卡默认次数
    /// </summary>
    /// <param name="TJLType"></param>
    /// <returns></returns>
    public static int GetTJLTypeDefaultCount(int TJLType)
    {
        // The default count is 2, and types 1 and 8 get 3.
        int count = 2;
        if (TJLType == 1)
        {
            count = 3;
        }
        if (TJLType == 8)    //区域锁
        {
            count = 3;
        }
        return count;
    }

    public static bool IsHaveWeapon(int weaponID)
    {
        // Both ownership checks accept any level form of an ID because they reduce it to the base
        // ID first.
        return GameRunningData.Instance.WeaponsBuyFlag.Contains(GetOriginalID(weaponID));
    }

    public static bool IsHaveHero(int heroID)
    {
        return GameRunningData.Instance.CharactersBuyFlag.Contains(GetOriginalID(heroID));
    }

    /// <summary>
    /// This must run through StartCoroutine. Each scene object holds at most one instance per
    /// prefab path: an already attached instance is reused rather than borrowed again from the
    /// pool.
    /// </summary>
    public static IEnumerator CoroutineDestroyExtraPrefab(SceneObject sceneObj, string PrefabPath, Vector3 pos, float delayTime, float lastTime, Transform parentRoot, Action callback)
    {
        yield return new WaitForSeconds(delayTime);
        if (sceneObj._ExtraPrefab == null)
        {
            sceneObj._ExtraPrefab = new Dictionary<string, GameObject>();
        }
        GameObject go = null;
        if (!sceneObj._ExtraPrefab.TryGetValue(PrefabPath, out go))
        {
            go = PoolManager.Instance.BorrowResource(PrefabPath);
            // Stripping "(Clone)" leaves the object's name equal to its prefab name.
            go.name = go.name.Replace("(Clone)", string.Empty);
            // With no parent given, Characters attach to their Pivot and other objects to their
            // own transform.
            if (parentRoot == null)
            {
                if (sceneObj is Character)
                {
                    parentRoot = (sceneObj as Character).Pivot;
                }
                else
                {
                    parentRoot = sceneObj.transform;
                }
            }
            parentRoot.AttachChild(go.transform);
            go.transform.localPosition = pos;
            sceneObj._ExtraPrefab[PrefabPath] = go;
            go.transform.localScale = Vector3.one;
        }
        // A positive lastTime returns the effect to the pool before the callback runs. Otherwise
        // the effect stays attached and the callback runs right away.
        if (lastTime > 0)
        {
            yield return new WaitForSeconds(lastTime);
            DestroyExtraPrefab(sceneObj, PrefabPath);
            if (callback != null)
                callback.Invoke();
        }
        else
        {
            if (callback != null)
                callback.Invoke();
        }
    }


    public static bool IsAttributeRestraint(int weaponAttackType, int zombieAttributeRestraint)
    {
        // Both values must lie between Normal and Mechanical. The relation is cyclic: a zombie
        // attribute exactly one above the weapon's attack type counters it, and Mechanical wraps
        // round to Normal.
        if (weaponAttackType < (int)AttributeType.Normal || weaponAttackType > (int)AttributeType.Mechanical)
            return false;
        if (zombieAttributeRestraint < (int)AttributeType.Normal || zombieAttributeRestraint > (int)AttributeType.Mechanical)
            return false;
        if (zombieAttributeRestraint - weaponAttackType == 1)
        {
            return true;
        }
        if (zombieAttributeRestraint == (int)AttributeType.Normal && weaponAttackType == (int)AttributeType.Mechanical)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 销毁额外的特效
    /// </summary>
    /// <param name="sceneObj"></param>
    /// <param name="PrefabPath"></param>
    public static void DestroyExtraPrefab(SceneObject sceneObj, string PrefabPath)
    {
        GameObject go = null;
        // The entry is removed before the object goes back to the pool. A missing dictionary or
        // path does nothing.
        if (sceneObj._ExtraPrefab != null && sceneObj._ExtraPrefab.TryGetValue(PrefabPath, out go))
        {
            sceneObj._ExtraPrefab.Remove(PrefabPath);
            PoolManager.Instance.ReturnResource(PrefabPath, go);
        }
    }


    /// <summary>
    /// 设英雄的形象
    /// </summary>
    /// <param name="_heroData"></param>
    /// <param name="weaponID"></param>
    /// <param name="heroRoot"></param>
    /// <param name="autoRandom"></param>
    public static Transform ShowHero(HeroData _heroData, int weaponID, Transform heroRoot, bool autoRandom = true)
    {
        Transform result = null;
        Hero hero = heroRoot.GetComponentInChildren<Hero>();
        // An existing Hero child is reused when its base ID matches, even at another level.
        // Otherwise the root is cleared and the hero's UI prefab is borrowed from the pool.
        if (hero != null && GetOriginalIDEqual(hero.id, _heroData.Id))
        {
            result = hero.transform;
        }
        else
        {
            heroRoot.DestroyAllChild();
            //Hero
            result = PoolManager.Instance.BorrowResource(_heroData.UIPrefabPath).transform;
            heroRoot.AttachChild(result);
            result.localPosition = Vector3.zero;
            hero = result.GetComponent<Hero>();
        }
        // The preview is set to skip gameplay updates and gets three weapon slots with only the
        // first filled. Its animator runs on unscaled time, so it keeps animating while the time
        // scale changes.
        hero.ignoreUpdate = true;
        hero.id = _heroData.Id;
        hero.Init(null);
        hero.weapons = new BattleWeapon[] { new BattleWeapon() { WeaponId = weaponID }, null, null };
        hero.weaponIndex = 0;
        hero.UpdateWeapon(null);
        hero.animator.speed = 1f;
        hero.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        hero.shadow.ShowShadow(false);
        // heroRoot must sit under a UIPanel. GetPanel returns null otherwise, and the next line
        // reads the panel's fields. The sprites are drawn one order above the panel so they appear
        // on top of it.
        UIPanel panel = GetPanel(heroRoot.gameObject);
        Util.ChangeSpriteSortingLayer(hero.animator.transform, panel.sortingLayerName, panel.sortingOrder + 1);
        HeroAnimShow heroShow = NGUITools.AddMissingComponent<HeroAnimShow>(result.gameObject);
        heroShow.Init(autoRandom);
        return result;
    }
    public static void ChangeSpriteSortingLayer(Transform t, string sortingLayerName, int sortingOrder)
    {
        // Every descendant is visited depth first, but t's own renderer is not changed.
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            SpriteRenderer render = child.GetComponent<SpriteRenderer>();
            if (render != null)
            {
                render.sortingLayerName = sortingLayerName;
                render.sortingOrder = sortingOrder;
            }
            if (child.childCount > 0)
            {
                ChangeSpriteSortingLayer(child, sortingLayerName, sortingOrder);
            }
        }
    }
    public static UIPanel GetPanel(GameObject go)
    {
        // The search starts at the parent, so a UIPanel on go itself is not returned. The method
        // returns null once it passes the root.
        Transform t = go.transform;
        while (true)
        {
            Transform p = t.parent;
            if (p == null)
                return null;
            if (p.GetComponent<UIPanel>() == null)
            {
                t = p;
            }
            else
            {
                return p.GetComponent<UIPanel>();
            }
        }
    }

    /// <summary>
    /// 1号出场记录坐标点
    /// </summary>
    public static Vector3 PartnerPos1 = new Vector3(-1, -0.5f, 0);
    /// <summary>
    /// 2号出场记录坐标点
    /// </summary>
    public static Vector3 PartnerPos2 = new Vector3(-1, 0.5f, 0);

    public static float timess = 0;

    public static string saveFileName = "LoadingTime";

}
