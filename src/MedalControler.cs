/*
 * Works out progress for achievements and daily tasks from counters in GameRunningData,
 * cleared-level records, and per-category counts saved as dictionaries under three keys. Listing
 * skips anything already received, writes Progress on each data object it shows, and puts -100 in
 * place of any count that reached its target. For categories 1, 2, 11 and 12, the daily value is
 * the live total minus a baseline that ClearDailyTask records. Other daily categories are
 * incremented directly and reset to zero there.
 */
using System.Collections.Generic;

/// <summary>
/// 成就与每日任务。Progress 按 Category 取计数，达到 Target 时为 -100（可领取）；已领取的不显示。
/// Category：1 英雄与武器升级次数，2 击杀数，3 普通关，4 困难关，5~7 特殊关，8 幸运转盘，9 老虎机，
/// 10 无尽模式，11 击杀首领数，12 战斗时长（分钟）。
/// 成就用累计数；每日任务用今天的数：3~10 由 RefreshCountDailyTask / RefreshLevelCountDailyTask 累加，
/// 1、2、11、12 为累计数减去今天开始时的值。换天时（GameUIControler 的每日刷新）由 ClearDailyTask 清零。
/// </summary>
public static class MedalControler
{
    public const int FinishedProgress = -100;

    /// <summary>
    /// The three save keys hold today's counts per category, the day-start baselines for counter
    /// categories, and the all-time counts.
    /// </summary>
    private const string DailyCountKey = "DailyTaskCount";
    private const string DailyBaseKey = "DailyTaskBase";
    private const string TotalCountKey = "TaskCountTotal";

    /// <summary>
    /// 战斗等累计在 GameRunningData 里的类别
    /// </summary>
    private static readonly int[] CounterCategories = { 1, 2, 11, 12 };

    public static List<AchievementData> GetAllAchievementDataShouldShow()
    {
        Dictionary<int, int> totals = LoadCounts(TotalCountKey);
        List<AchievementData> _list = new List<AchievementData>();
        foreach (AchievementData _data in DataManager.Achievements.Objects)
        {
            if (GameRunningData.Instance.ReceivedAchievement.Contains(_data.Id))
            {
                continue;
            }
            SetProgress(_data, GetAchievementCount(_data.Category, totals));
            _list.Add(_data);
        }
        return _list;
    }

    public static List<DailyData> GetAllDailyDataShouldShow()
    {
        Dictionary<int, int> counts = LoadCounts(DailyCountKey);
        Dictionary<int, int> bases = LoadCounts(DailyBaseKey);
        List<DailyData> _list = new List<DailyData>();
        foreach (DailyData _data in DataManager.Dailys.Objects)
        {
            if (GameRunningData.Instance.ReceivedDaily.Contains(_data.Id))
            {
                continue;
            }
            SetProgress(_data, GetDailyCount(_data.Category, counts, bases));
            _list.Add(_data);
        }
        return _list;
    }

    /// <summary>
    /// 某类别今天的次数加 _count（转盘、老虎机、无尽等）
    /// </summary>
    public static void RefreshCountDailyTask(int _category, int _count)
    {
        // Each event is added to both today's count and the all-time count that achievements read.
        AddCount(DailyCountKey, _category, _count);
        AddCount(TotalCountKey, _category, _count);
    }

    /// <summary>
    /// 通过一关：按关卡类型记今天的次数（普通 3，困难 4，特殊 5）
    /// </summary>
    public static void RefreshLevelCountDailyTask(LevelData _levelData)
    {
        int category;
        // Table Type 1 maps to category 3, Type 3 to category 4 and Type 2 to category 5; any
        // other type records nothing. Only the daily count changes here, because achievements for
        // these categories read level progress from GameRunningData.
        switch (_levelData.Type)
        {
            case 1:
                category = 3;
                break;
            case 3:
                category = 4;
                break;
            case 2:
                category = 5;
                break;
            default:
                return;
        }
        AddCount(DailyCountKey, category, 1);
    }

    private static void SetProgress(AchievementData _data, int _count)
    {
        // E.g. with Target 10, a count of 7 stays 7 and a count of 12 becomes -100.
        _data.Progress = _count >= _data.Target ? FinishedProgress : _count;
    }

    private static int GetAchievementCount(int _category, Dictionary<int, int> _totals)
    {
        switch (_category)
        {
            case 1:
            case 2:
            case 11:
            case 12:
                return GetCounter(_category);
            case 3:
                return GameRunningData.Instance.CurrLevel;
            case 4:
                // Counts how far CurrLevel_Hard exceeds 2000100, and 0 when it doesn't.
                return GameRunningData.Instance.CurrLevel_Hard > 2000100 ? GameRunningData.Instance.CurrLevel_Hard - 2000100 : 0;
            case 5:
            case 6:
            case 7:
                // 得过星的特殊关（记录为 关卡ID*100+星）
                HashSet<int> levels = new HashSet<int>();
                // Each record is the level ID times 100 plus stars, so dividing by 100 gives back
                // the level and the set counts distinct levels; 500103 and 500102 count once.
                // Categories 5, 6 and 7 all get this same number.
                foreach (int score in GameRunningData.Instance.TJLScore)
                {
                    levels.Add(score / 100);
                }
                return levels.Count;
            default:
                int count;
                // Other categories, such as 8, 9 and 10, read the all-time counts; a missing entry
                // gives 0.
                _totals.TryGetValue(_category, out count);
                return count;
        }
    }

    private static int GetDailyCount(int _category, Dictionary<int, int> _counts, Dictionary<int, int> _bases)
    {
        int count;
        if (System.Array.IndexOf(CounterCategories, _category) >= 0)
        {
            int start;
            _bases.TryGetValue(_category, out start);
            // Before the first ClearDailyTask there is no baseline, so the start is 0 and the
            // whole total counts as today's.
            return GetCounter(_category) - start;
        }
        // 5~7 都是特殊关
        _counts.TryGetValue(_category >= 5 && _category <= 7 ? 5 : _category, out count);
        return count;
    }

    private static int GetCounter(int _category)
    {
        GameRunningData data = GameRunningData.Instance;
        switch (_category)
        {
            case 1:
                return data.AchievementWeaponUpgrades + data.AchievementHeroUpgrades;
            case 2:
                return data.AchievementKill;
            case 11:
                return data.AchievementBoss;
            case 12:
                // Divides the play-time value by 60 and truncates it, e.g. 150 gives 2.
                return (int)(data.AchievementPlayTime / 60f);
        }
        return 0;
    }

    /// <summary>
    /// 换天：今天的次数清零，记下累计数的起点，清空已领取的每日任务
    /// </summary>
    public static void ClearDailyTask()
    {
        Dictionary<int, int> bases = new Dictionary<int, int>();
        foreach (int category in CounterCategories)
        {
            // Recording the counters here makes the next day's daily values start at zero, and the
            // all-time counters are left as they are.
            bases[category] = GetCounter(category);
        }
        GameRunningData.Save<Dictionary<int, int>>(DailyBaseKey, bases);
        GameRunningData.Save<Dictionary<int, int>>(DailyCountKey, new Dictionary<int, int>());
        GameRunningData.Instance.ReceivedDaily.Clear();
        GameRunningData.Save();
    }

    private static Dictionary<int, int> LoadCounts(string _key)
    {
        Dictionary<int, int> counts = GameRunningData.Load<Dictionary<int, int>>(_key);
        if (counts == null)
        {
            counts = new Dictionary<int, int>();
        }
        return counts;
    }

    private static void AddCount(string _key, int _category, int _count)
    {
        Dictionary<int, int> counts = LoadCounts(_key);
        int count;
        counts.TryGetValue(_category, out count);
        counts[_category] = count + _count;
        GameRunningData.Save<Dictionary<int, int>>(_key, counts);
    }
}
