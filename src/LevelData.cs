/// <summary>
/// 关卡（Level.csv）。Id：0 教学关，1~29 普通关，2000100+n 困难关（刷怪表与普通关n共用），
/// 1000000+类型*100+序号 特殊关（Util.GetTJLType）。
/// Type：1 普通，2 特殊（金币）关，3 困难，4 无尽。ZoneId_Index 为显示用的 "区域-序号"。
/// QuestObjectiveType 为 QuestObjective_ 后的类名（Boss、Survive、Escape、Gold、EndLess）。
/// StageQuestObjectiveTarget、CameraRangeX 为逗号分隔的整数。
/// </summary>
public class LevelData
{
    public int Id;
    public int Type;
    public string ZoneId_Index;
    public int StreetId;
    public float StreetLocX;
    public float StreetLocY;
    public string QuestObjectiveType;
    public int QuestObjectiveTarget;
    public int QuestObjectiveParam;
    public string StageQuestObjectiveTarget;
    public string CameraRangeX;
    public float StartX;
    public float MoveRangeYMin;
    public float MoveRangeYMax;
    public int RecommendedFighting;
    public float FighterBombDamage;
    public float ScoreLife;
    public float ScoreCombo;
    public float DamageScale;
}
