/*
 * Sends each ad event to a Java class through Unity's AndroidJavaClass, calling its static
 * SendEventToNative with the event name and data, and returns _default when no class reference
 * exists.
 */
using UnityEngine;

public class AndroidHelper : IPlatform
{
    protected static AndroidJavaClass context {
        get {
            return Singleton.curContext;
        }
    }

    public string TriggerAds(EVENT_ID _eventId, string _eventData, string _default = "0")
    {
        if (context != null) {
            return context.CallStatic<string>("SendEventToNative", _eventId.ToString(), _eventData);
        }
        return _default;
    }

    static class Singleton
    {
        public static AndroidJavaClass curContext;
        static Singleton() {
            curContext = new AndroidJavaClass("com.drabenor.shenmiaoshalu.EventModule.EventManager");
        }
    }
}
