/// <summary>
/// 无参数事件（PGIOSManager 的视频播放开始/结束）
/// </summary>
public delegate void EventResultNoParam();
