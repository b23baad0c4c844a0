/// <summary>
/// 单项存档的键（以 ToString() 作为 PlayerPrefs 的键，部分再接后缀）。
/// </summary>
public enum Pref_Key
{
    /// <summary>
    /// Member names are the stored keys, so renaming a member leaves data saved under the old name
    /// unread.
    /// </summary>
    BigWheelLottery,
    BigWheelTimes,
    DailyAward_HasReceived,
    DailyAward_LastWitch,
    EndlessAttributes,
    EndlessGold,
    EndlessLevel,
    EndlessOther,
    /// <summary>
    /// Read with no suffix for ranking and glory rewards; QuestObjective_EndLess appends the floor
    /// number, e.g. EndlessScore3.
    /// </summary>
    EndlessScore,
    GoldLevel_Record,
    HasVIP,
    JueJin,
    LoginDay,
    MailIsCheck,
    Player_Experience,
    Player_Level,
    RankTip,
    RewardedVideoTime,
    ShiYongWFZ,
    ShiYongWFZF,
    TJLCoolDownTime,
    USER_ID,
    USER_IDCode,
    USER_IconID,
    USER_Name,
}
