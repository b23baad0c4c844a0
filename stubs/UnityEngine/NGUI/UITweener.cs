// Stand-in for NGUI's UITweener: a tween that plays for its duration, then runs onFinished and
// disables itself. Nothing is animated. As NGUI's tweeners do by default, it ignores the time
// scale, so it also finishes while the game is paused.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mElapsed;

    void Update()
    {
        mElapsed += Time.unscaledDeltaTime;
        if (mElapsed >= duration)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void ResetToBeginning()
    {
        mElapsed = 0f;
    }

    public void AddOnFinished(EventDelegate.Callback _callback)
    {
        EventDelegate.Add(onFinished, _callback);
    }
}
