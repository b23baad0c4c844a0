/// <summary>
/// Ignores every event and returns the supplied default, "0" unless another is passed.
/// </summary>
public class WinHelper : IPlatform
{
    public string TriggerAds(EVENT_ID _eventId, string _eventData, string _default = "0")
    {
        return _default;
    }
}
