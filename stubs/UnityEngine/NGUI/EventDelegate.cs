// Stand-in for NGUI's EventDelegate: a callback, or a target MonoBehaviour and the name of one of
// its methods (as a prefab binds it), run by UIButton clicks and tweeners.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private MonoBehaviour mTarget;
    private string mMethodName;
    private Callback mCallback;

    /// <summary>
    /// The prefab loader binds a button to a component's method with this constructor.
    /// </summary>
    public EventDelegate(MonoBehaviour _target, string _methodName)
    {
        mTarget = _target;
        mMethodName = _methodName;
    }

    public EventDelegate(Callback _callback)
    {
        mCallback = _callback;
    }

    /// <summary>
    /// Runs the callback, or the target's method of that name (any visibility, as a message is sent).
    /// False when there is nothing to run (no callback, target gone or method missing).
    /// </summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        MethodInfo method = EngineHost.FindMethod(mTarget.GetType(), mMethodName, false);
        if (method != null)
        {
            EngineHost.CallMessage(mTarget, method, null);
            return true;
        }
        Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
        return false;
    }

    public static EventDelegate Add(List<EventDelegate> _list, Callback _callback)
    {
        EventDelegate del = new EventDelegate(_callback);
        _list.Add(del);
        return del;
    }

    /// <summary>
    /// Runs every delegate of the list in order. A delegate may change the list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> _list)
    {
        if (_list == null)
        {
            return;
        }
        for (int i = 0; i < _list.Count; )
        {
            EventDelegate del = _list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= _list.Count)
                {
                    break;
                }
                if (_list[i] != del)
                {
                    continue;
                }
            }
            ++i;
        }
    }
}
