/// <summary>
/// 界面开放（HudCsv.csv），HudButton 打开的界面各一行，主键为 HudType 的名字；OpenLevel 为需通关的关卡ID，0 为不限。
/// </summary>
public class HudCsvData
{
    public string Id;
    public int OpenLevel;
}
