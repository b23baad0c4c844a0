/// <summary>
/// 地图上的关卡难度。
/// </summary>
public enum Level_Type
{
    Level_normal,
    Level_hard,
}
