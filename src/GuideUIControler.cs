using System;

/// <summary>
/// 新手引导界面（HudType.PanelGuide）
/// </summary>
public class GuideUIControler : BaseWin
{
    /// <summary>
    /// 正在进行的引导，没有为 null
    /// </summary>
    public GuideData currGuide = null;

    /// <summary>
    /// 开始某引导区的引导，开始了返回 true
    /// </summary>
    public bool StartGuideZoneByID(int _zoneId)
    {
        throw new NotImplementedException("issue 9");
    }

    /// <summary>
    /// 当前一步结束，进入下一步
    /// </summary>
    public void ShowGuideOver()
    {
        throw new NotImplementedException("issue 9");
    }

    public void SkipGuide()
    {
        throw new NotImplementedException("issue 9");
    }
}
