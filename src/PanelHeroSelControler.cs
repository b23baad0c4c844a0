/// <summary>
/// 英雄列表面板
/// </summary>
public class PanelHeroSelControler : BaseWin
{
    /// <summary>
    /// 最后点开详情的英雄在列表中的位置
    /// </summary>
    public int currId;
}
