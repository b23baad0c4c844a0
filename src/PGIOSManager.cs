/*
 * Receives string messages sent by method name from the iOS native side. Web messages are
 * forwarded to one registered target, and movie messages become the static start and end events.
 * The instance stores itself on Start and survives scene loads.
 */
using UnityEngine;
using System;

public class PGIOSManager : MonoBehaviour {
    public bool isMoviePlaying=false;

    private MonoBehaviour callback_target;  // 回调对象
    private string callback_method = string.Empty; // 回调方法

    public static event EventResultNoParam OnMoviePlayStart;
    //电影播放结束事件
    public static event EventResultNoParam OnMoviePlayEnd;

    public static PGIOSManager mIns = null;

    private void Start()
    {
        mIns = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Only one target is kept, so a later call replaces the earlier one.
    /// </summary>
    public void RegistCallback(MonoBehaviour _target, string _method)
    {
        callback_target = _target;
        callback_method = _method;
    }

    public void OnXcodeConfig(string _msg)
    {
        MyDebug(name + " OnXcodeConfig: "+_msg);
    }


    // 从Xcode中回调消息
    public void OnXcodeWeb2Unity(string _msg)
    {
        MyDebug(name + " OnXcodeWeb2Unity():" );
        // A message that arrives before RegistCallback is logged and dropped.
        if (callback_target != null && callback_method != string.Empty)
        {
            callback_target.SendMessage(callback_method, _msg);
        }
        else
        {
            Debug.Log(name + " callback_target or callback_method is null.");
        }
    }

    // 审核标签
    public void OnXcodeReview2Unity(string _msg)
    {
        MyDebug(name + " OnXcodeReview2Unity():"+_msg);
    }

    public void OnXcodePlayMovie2Unity(string _msg)
    {
        MyDebug(name + " OnXcodePlayMovie2Unity():" + _msg);
        // Any message that does not start with "START" counts as the end of playback.
        if (_msg.StartsWith("START"))
        {
            isMoviePlaying = true;
            if (OnMoviePlayStart != null)
            {
                OnMoviePlayStart();
            }
        }
        else
        {
            isMoviePlaying = false;
            if (OnMoviePlayEnd != null)
            {
                OnMoviePlayEnd();
            }
        }
    }


    /// <summary>
    /// The body is empty, so every MyDebug trace is a no-op even though its message string is still
    /// built.
    /// </summary>
    private void MyDebug(string _msg)
    {
    }
}
