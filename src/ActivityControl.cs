/*
 * Runs HTTP GET requests as coroutines with a polling timeout and reports each result through
 * success and failure callbacks. RequestServer checks reachability first, which also raises
 * OnConnection, and can show the loading mask. Its coroutine treats only a body starting with
 * "Info|" as success and broadcasts REQUEST_FINISH after every outcome. RequestWWW skips the
 * network check, the prefix test and the broadcast, and hands the raw WWW object to its success
 * callback.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using Broadcast;

public class ActivityControl : MonoBehaviour
{
    [SerializeField]
    private float waitTime = 10f;
    [SerializeField]
    private float yieldWait = 0.5f;

    public static ActivityControl Instance
    {
        get
        {
            if (m_pIns == null)
            {
                // Falls back to a component on ServerTime's GameObject; this gives null if none is
                // attached there.
                m_pIns = ServerTime.Instance.gameObject.GetComponent<ActivityControl>();
            }
            return m_pIns;
        }
    }

    void Awake()
    {
        if (m_pIns == null)
        {
            m_pIns = this;
        }
    }

    public static ActivityControl m_pIns = null;

    public static event Action<bool> OnConnection;

    /// <summary>
    /// Returns false only when unreachable; LAN and carrier connections both report true to
    /// OnConnection listeners.
    /// </summary>
    bool checkNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (OnConnection != null)
            {
                OnConnection(false);
            }
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            if (OnConnection != null)
            {
                OnConnection(true);
            }
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            if (OnConnection != null)
            {
                OnConnection(true);
            }
        }
        return true;
    }

    public void RequestServer(string _url, Action<string> OnFetchSuccess = null, Action<string> OnFetchFail = null, bool showLoading = true)
    {
        //网络不可用
        if (!checkNetwork())
        {
            // Without a failure callback an offline request is dropped silently, and no
            // REQUEST_FINISH is broadcast because the coroutine never starts.
            if (OnFetchFail != null)
            {
                Debug.Log("Network Not Reachable");
                OnFetchFail("Network Not Reachable");
            }
            return;
        }

        //开启等网络界面
        if (showLoading)
        {
            (HudManager.Instance.OpenHud(HudType.LoadingMask, false).BaseWin as LoadingMaskPanel).Show("2");
        }
        StartCoroutine(requestServer(_url, OnFetchSuccess, OnFetchFail));
    }

    IEnumerator requestServer(string _url, Action<string> OnFetchSuccess = null, Action<string> OnFetchFail = null)
    {
        WWW wwwPost = new WWW(_url);
        // Polls every yieldWait seconds until waitTime passes; with 10 and 0.5 that is about 20
        // polls, and completion is noticed up to 0.5 s late. Both Time.time and WaitForSeconds use
        // scaled time, so the wait stalls while the time scale is 0.
        float stop = Time.time + waitTime;
        string tResult = string.Empty;
        while (!wwwPost.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }

        if (!wwwPost.isDone)
        {
            tResult = "Not Done!";
        }
        else if (wwwPost.error != null)
        {
            tResult = "Some Error: " + wwwPost.error;
        }
        else if (wwwPost.text.StartsWith("Info|"))
        {
            if (OnFetchSuccess != null)
            {
                // The full body, including the "Info|" prefix, goes to the success callback.
                OnFetchSuccess(wwwPost.text);
            }
        }
        else
        {
            tResult = "Other Error: " + wwwPost.text;
        }

        if (!tResult.Equals(string.Empty))
        {
            if (null != OnFetchFail)
            {
                Debug.Log(tResult);
                OnFetchFail(tResult);
            }
        }

        // Sent after timeout, error and success alike.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQUEST_FINISH.ToString());
    }

    public void RequestWWW(string _url, Action<WWW> OnFetchSuccess = null, Action<string> OnFetchFail = null) { StartCoroutine(requestWWW(_url, OnFetchSuccess, OnFetchFail)); }

    IEnumerator requestWWW(string _url, Action<WWW> OnFetchSuccess = null, Action<string> OnFetchFail = null)
    {
        WWW wwwPost = new WWW(_url);
        float stop = Time.time + waitTime;
        string tResult = string.Empty;
        while (!wwwPost.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }
        if (!wwwPost.isDone)
        {
            tResult = "Not Done!";
        }
        else if (wwwPost.error != null)
        {
            tResult = "Some Error: " + wwwPost.error;
        }
        else if (OnFetchSuccess != null)
        {
            OnFetchSuccess(wwwPost);
        }
        if (!tResult.Equals(string.Empty))
        {
            if (OnFetchFail != null)
            {
                Debug.Log(tResult);
                OnFetchFail(tResult);
            }
        }
    }
}
