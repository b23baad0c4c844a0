/// <summary>
/// 平台桥：把广告等事件发给 Native（AndroidHelper），无 Native 时返回默认值（WinHelper）
/// </summary>
public interface IPlatform
{
    /// <summary>
    /// 发送事件，返回 Native 的应答；_eventData 为 "对象名;方法名" 形式的回调或提示文字
    /// </summary>
    string TriggerAds(EVENT_ID _eventId, string _eventData, string _default = "0");
}
