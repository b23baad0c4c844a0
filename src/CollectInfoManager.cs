/*
 * Turns each analytics event into one log line: the event name followed by its arguments joined
 * with commas. Every public method only forwards its name and arguments to LogEvent, and nothing
 * is stored or sent.
 */
using UnityEngine;

/// <summary>
/// 数据统计：每个事件只写日志。
/// </summary>
public static class CollectInfoManager
{
    private static void LogEvent(string _event, params object[] _args)
    {
        // For example, OrdinaryEvent("tutorial", true) logs "CollectInfo: OrdinaryEvent
        // tutorial,True". An event with no arguments leaves a trailing space after the name.
        Debug.Log("CollectInfo: " + _event + " " + string.Join(",", _args));
    }

    public static void OrdinaryEvent(string _eventId, bool _once)
    {
        LogEvent("OrdinaryEvent", _eventId, _once);
    }

    public static void RegistSuccess(params string[] _args)
    {
        LogEvent("RegistSuccess", _args);
    }

    public static void Player_Level(string _level)
    {
        LogEvent("Player_Level", _level);
    }

    public static void LevelStart(params string[] _args)
    {
        LogEvent("LevelStart", _args);
    }

    public static void LevelComplete(params string[] _args)
    {
        // A string[] is passed through as the whole argument list, so its elements are joined one
        // by one: LevelComplete(new[] { "12", "3" }) logs "CollectInfo: LevelComplete 12,3".
        LogEvent("LevelComplete", _args);
    }

    public static void LevelFailed(params string[] _args)
    {
        LogEvent("LevelFailed", _args);
    }

    public static void WorldBossGetGold(string _levelId, int _bossLifeStage)
    {
        // The level id is logged first, then the stage, as in "WorldBossGetGold 5,2".
        LogEvent("WorldBossGetGold", _levelId, _bossLifeStage);
    }

    public static void WeaponUpgradeSuccess(params string[] _args)
    {
        LogEvent("WeaponUpgradeSuccess", _args);
    }

    public static void RoleUpgradeSuccess(params string[] _args)
    {
        LogEvent("RoleUpgradeSuccess", _args);
    }

    public static void GetWeaponSuccess(params string[] _args)
    {
        LogEvent("GetWeaponSuccess", _args);
    }

    public static void GetWeaponPart(params string[] _args)
    {
        LogEvent("GetWeaponPart", _args);
    }

    public static void GetRoleSuccess(params string[] _args)
    {
        LogEvent("GetRoleSuccess", _args);
    }

    public static void GetRoleDNA(params string[] _args)
    {
        LogEvent("GetRoleDNA", _args);
    }

    public static void Click_GiftIAP(params string[] _args)
    {
        LogEvent("Click_GiftIAP", _args);
    }

    public static void Finish_GiftIAP(params string[] _args)
    {
        LogEvent("Finish_GiftIAP", _args);
    }

    public static void AchievementSuccess(string _id)
    {
        // Events that take one id log only that id after the name.
        LogEvent("AchievementSuccess", _id);
    }

    public static void DailySuccess(string _id)
    {
        LogEvent("DailySuccess", _id);
    }

    public static void RankAchievementSuccess(string _id)
    {
        LogEvent("RankAchievementSuccess", _id);
    }

    public static void GetDailyAwardSuccess(string _id)
    {
        LogEvent("GetDailyAwardSuccess", _id);
    }

    public static void GetBronzeAwardSuccess(string _id)
    {
        LogEvent("GetBronzeAwardSuccess", _id);
    }

    public static void GetSilverAwardSuccess(string _id)
    {
        LogEvent("GetSilverAwardSuccess", _id);
    }

    public static void ClickActiveWeb(string _id)
    {
        LogEvent("ClickActiveWeb", _id);
    }
}
