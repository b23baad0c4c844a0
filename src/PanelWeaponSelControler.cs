/// <summary>
/// 武器列表面板
/// </summary>
public class PanelWeaponSelControler : BaseWin
{
    /// <summary>
    /// 最后点开详情的武器在列表中的位置
    /// </summary>
    public int currId;
}
