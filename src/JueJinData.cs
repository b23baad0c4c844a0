/// <summary>
/// 掘金（JueJin.csv），Id 1~3。NuggetsTime 为时长（秒），PushID/PushText1/PushText2 为结束时的推送。
/// </summary>
public class JueJinData
{
    public int Id;
    public int Gold;
    public int Gem;
    public int NuggetsTime;
    public int PushID;
    public string PushText1;
    public string PushText2;
}
