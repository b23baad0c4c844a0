/*
 * Gives lazy, cached access to the game's CSV tables. Each property checks its backing field and,
 * on first read, loads the TextAsset through LoadTable and keeps the table for the rest of the
 * run. Spawner tables are cached per level id in a dictionary rather than in one field. A missing
 * resource logs an error and yields an empty CsvTable, which is cached too. Small helpers map
 * leveled or starred ids to base rows and find purchase rows by id or by pay code.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据表入口。每张表在第一次使用时由 Resources.Load&lt;TextAsset&gt;("Data/&lt;文件名&gt;") 读入。
/// 文件名为行类名去掉 "Data"：
///   Achievements → Achievement.csv (AchievementData)      Dailys → Daily.csv (DailyData)
///   BuyDatas → Buy.csv (BuyData)                          DailyAwardsDatas → DailyAwards.csv (DailyAwardsData)
///   GiftDatas → Gift.csv (GiftData)                       Glorys → Glory.csv (GloryData)
///   GuideDatas → Guide.csv (GuideData)                    Heroes → Hero.csv (HeroData)
///   HeroStars → HeroStar.csv (HeroStarData)               HeroStarUpgrades → HeroStarUprades.csv (HeroStarUprades)
///   HeroUpgrades → HeroUpgrades.csv (HeroUpgrades)        HudCsvDatas → HudCsv.csv (HudCsvData)
///   JueJinDatas → JueJin.csv (JueJinData)                 Levels → Level.csv (LevelData)
///   LevelRewads → LevelReward.csv (LevelRewardData)       PlayerUpgrades → PlayerUpgrades.csv (PlayerUpgradesData)
///   ShopDatas → Shop.csv (ShopData)                       Zombies → Zombie.csv (ZombieData)
///   Weapons → Weapon.csv (WeaponData)                     WeaponUpgrades → WeaponUpgrades.csv (WeaponUpgrades)
///   WeaponStarUpgrades → WeaponStarUpgrades.csv (WeaponStarUpgrades)
///   GetLevelSpawners(id) → LevelSpawner/&lt;id&gt;.csv (LevelSpawnerData)，每关一张，普通与困难关共用（NormalOrHard区分）
/// 英雄、武器的主键为原始ID（1~99），带等级或星级的ID为 原始ID*100+(等级-1)，见 Util.GetWeaponHeroID。
/// </summary>
public static class DataManager
{
    /// <summary>
    /// _name is a path under the Resources folder's Data directory, with no file extension, as
    /// Resources.Load expects.
    /// </summary>
    private static CsvTable<T> LoadTable<T>(string _name) where T : new()
    {
        TextAsset asset = Resources.Load<TextAsset>("Data/" + _name);
        if (asset == null)
        {
            Debug.LogError("DataManager: missing table Data/" + _name);
            // Because an empty table is returned rather than null, the ?? in each property stores
            // it. A missing file is therefore not retried and its error is logged only once per
            // table.
            return new CsvTable<T>();
        }
        return new CsvTable<T>(asset.text);
    }

    private static CsvTable<AchievementData> m_Achievements;
    public static CsvTable<AchievementData> Achievements
    {
        get { return m_Achievements ?? (m_Achievements = LoadTable<AchievementData>("Achievement")); }
    }

    private static CsvTable<DailyData> m_Dailys;
    public static CsvTable<DailyData> Dailys
    {
        get { return m_Dailys ?? (m_Dailys = LoadTable<DailyData>("Daily")); }
    }

    private static CsvTable<BuyData> m_BuyDatas;
    public static CsvTable<BuyData> BuyDatas
    {
        get { return m_BuyDatas ?? (m_BuyDatas = LoadTable<BuyData>("Buy")); }
    }

    private static CsvTable<DailyAwardsData> m_DailyAwardsDatas;
    public static CsvTable<DailyAwardsData> DailyAwardsDatas
    {
        get { return m_DailyAwardsDatas ?? (m_DailyAwardsDatas = LoadTable<DailyAwardsData>("DailyAwards")); }
    }

    private static CsvTable<GiftData> m_GiftDatas;
    public static CsvTable<GiftData> GiftDatas
    {
        get { return m_GiftDatas ?? (m_GiftDatas = LoadTable<GiftData>("Gift")); }
    }

    private static CsvTable<GloryData> m_Glorys;
    public static CsvTable<GloryData> Glorys
    {
        get { return m_Glorys ?? (m_Glorys = LoadTable<GloryData>("Glory")); }
    }

    private static CsvTable<GuideData> m_GuideDatas;
    public static CsvTable<GuideData> GuideDatas
    {
        get { return m_GuideDatas ?? (m_GuideDatas = LoadTable<GuideData>("Guide")); }
    }

    private static CsvTable<HeroData> m_Heroes;
    public static CsvTable<HeroData> Heroes
    {
        get { return m_Heroes ?? (m_Heroes = LoadTable<HeroData>("Hero")); }
    }

    private static CsvTable<HeroStarData> m_HeroStars;
    public static CsvTable<HeroStarData> HeroStars
    {
        get { return m_HeroStars ?? (m_HeroStars = LoadTable<HeroStarData>("HeroStar")); }
    }

    private static CsvTable<HeroStarUprades> m_HeroStarUpgrades;
    public static CsvTable<HeroStarUprades> HeroStarUpgrades
    {
        // The resource string, not the property name, has to match the file under Resources/Data.
        get { return m_HeroStarUpgrades ?? (m_HeroStarUpgrades = LoadTable<HeroStarUprades>("HeroStarUprades")); }
    }

    private static CsvTable<HeroUpgrades> m_HeroUpgrades;
    public static CsvTable<HeroUpgrades> HeroUpgrades
    {
        get { return m_HeroUpgrades ?? (m_HeroUpgrades = LoadTable<HeroUpgrades>("HeroUpgrades")); }
    }

    private static CsvTable<HudCsvData> m_HudCsvDatas;
    public static CsvTable<HudCsvData> HudCsvDatas
    {
        get { return m_HudCsvDatas ?? (m_HudCsvDatas = LoadTable<HudCsvData>("HudCsv")); }
    }

    private static CsvTable<JueJinData> m_JueJinDatas;
    public static CsvTable<JueJinData> JueJinDatas
    {
        get { return m_JueJinDatas ?? (m_JueJinDatas = LoadTable<JueJinData>("JueJin")); }
    }

    private static CsvTable<LevelData> m_Levels;
    public static CsvTable<LevelData> Levels
    {
        get { return m_Levels ?? (m_Levels = LoadTable<LevelData>("Level")); }
    }

    private static CsvTable<LevelRewardData> m_LevelRewads;
    public static CsvTable<LevelRewardData> LevelRewads
    {
        get { return m_LevelRewads ?? (m_LevelRewads = LoadTable<LevelRewardData>("LevelReward")); }
    }

    private static CsvTable<PlayerUpgradesData> m_PlayerUpgrades;
    public static CsvTable<PlayerUpgradesData> PlayerUpgrades
    {
        get { return m_PlayerUpgrades ?? (m_PlayerUpgrades = LoadTable<PlayerUpgradesData>("PlayerUpgrades")); }
    }

    private static CsvTable<ShopData> m_ShopDatas;
    public static CsvTable<ShopData> ShopDatas
    {
        get { return m_ShopDatas ?? (m_ShopDatas = LoadTable<ShopData>("Shop")); }
    }

    private static CsvTable<ZombieData> m_Zombies;
    public static CsvTable<ZombieData> Zombies
    {
        get { return m_Zombies ?? (m_Zombies = LoadTable<ZombieData>("Zombie")); }
    }

    private static CsvTable<WeaponData> m_Weapons;
    public static CsvTable<WeaponData> Weapons
    {
        get { return m_Weapons ?? (m_Weapons = LoadTable<WeaponData>("Weapon")); }
    }

    private static CsvTable<WeaponUpgrades> m_WeaponUpgrades;
    public static CsvTable<WeaponUpgrades> WeaponUpgrades
    {
        get { return m_WeaponUpgrades ?? (m_WeaponUpgrades = LoadTable<WeaponUpgrades>("WeaponUpgrades")); }
    }

    private static CsvTable<WeaponStarUpgrades> m_WeaponStarUpgrades;
    public static CsvTable<WeaponStarUpgrades> WeaponStarUpgrades
    {
        get { return m_WeaponStarUpgrades ?? (m_WeaponStarUpgrades = LoadTable<WeaponStarUpgrades>("WeaponStarUpgrades")); }
    }

    /// <summary>
    /// Unlike the single-table fields, this is created up front, so GetLevelSpawners can call
    /// TryGetValue at once.
    /// </summary>
    private static Dictionary<int, CsvTable<LevelSpawnerData>> m_LevelSpawners = new Dictionary<int, CsvTable<LevelSpawnerData>>();

    /// <summary>
    /// 某关的刷怪表
    /// </summary>
    public static CsvTable<LevelSpawnerData> GetLevelSpawners(int _levelId)
    {
        CsvTable<LevelSpawnerData> table;
        // The first request for a level loads its own file; for example, level 12 reads
        // "Data/LevelSpawner/12". Later calls return the same cached object, and that includes an
        // empty table when the file was missing.
        if (!m_LevelSpawners.TryGetValue(_levelId, out table))
        {
            table = LoadTable<LevelSpawnerData>("LevelSpawner/" + _levelId);
            m_LevelSpawners[_levelId] = table;
        }
        return table;
    }

    /// <summary>
    /// 任意等级或星级的英雄ID取其原始数据。
    /// </summary>
    public static HeroData GetBaseHeroData(int _id)
    {
        // The id is reduced to its original id before lookup, so the Heroes table is looked up
        // only by base rows.
        return Heroes.GetObject(Util.GetOriginalID(_id));
    }

    /// <summary>
    /// 任意等级或星级的武器ID取其原始数据。
    /// </summary>
    public static WeaponData GetBaseWeaponData(int _id)
    {
        return Weapons.GetObject(Util.GetOriginalID(_id));
    }

    public static BuyData GetBuyDataByID(int _id)
    {
        return BuyDatas.GetObject(_id);
    }

    public static BuyData GetBuyDataByCode(string _payCode)
    {
        // Rows are scanned in the order Objects yields them, and the first row with an exactly
        // equal PayCode wins, so duplicate codes resolve to the earliest row. No match returns
        // null, which callers must handle.
        foreach (BuyData data in BuyDatas.Objects)
        {
            if (data.PayCode == _payCode)
            {
                return data;
            }
        }
        return null;
    }
}
