/*
 * Keeps a server-based clock. On start and on each resume it fetches a time string, stores it in
 * GameRunningData and notes the local moment of the fetch. GetTime then returns the stored time
 * plus the local time elapsed since that moment. Instance builds one persistent object that also
 * carries SpecificFunction, ActivityControl and ServerControl, so the first use of
 * ServerTime.Instance brings up those services too. Awake keeps the first instance and destroys
 * the objects of any later copies.
 */
using System;
using System.Collections;
using UnityEngine;

public class ServerTime : MonoBehaviour
{
    public static ServerTime Instance
    {
        get
        {
            if (ServerTime.m_pIns == null)
            {
                GameObject gameObject = new GameObject();
                gameObject.name = "ServiceTime";
                gameObject.AddMissingComponent<SpecificFunction>();
                gameObject.AddMissingComponent<ActivityControl>();
                gameObject.AddMissingComponent<ServerControl>();
                ServerTime.m_pIns = gameObject.AddMissingComponent<ServerTime>();
            }
            return ServerTime.m_pIns;
        }
    }

    public static event Action<string> OnGetServerTimeSuccess;

    public static event Action<string> OnGetServerTimeFailed;

    private void Awake()
    {
        if (ServerTime.m_pIns != null)
        {
            if (ServerTime.m_pIns != this)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
            return;
        }
        ServerTime.m_pIns = this;
        UnityEngine.Object.DontDestroyOnLoad(this);
        this.requestTimes = 2;
        this.syncTimeFlag = false;
        base.StartCoroutine(this.RequestServerTime());
        CallJavaManager.Instance.CheckHasPoJie();
    }

    // load servertime
    public IEnumerator RequestServerTime()
    {
        if (this.syncTimeFlag)
        {
            yield return null;
        }
        string url = "http://203.0.113.10/plugin/servertime.php";
        WWW wwwPost = new WWW(url);

        // Polls every half second for up to 20 seconds; a request still pending after that counts
        // as failed.
        float stop = Time.time + waitTime;
        while (!wwwPost.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }

        if (!wwwPost.isDone)
        {
            dateString = string.Empty;
        }
        else if (wwwPost.error != null)
        {
            dateString = string.Empty;
        }
        else if (wwwPost.text.StartsWith("DATE:"))
        {
            dateString = wwwPost.text.Replace("DATE:", string.Empty);
        }
        else
        {
            dateString = string.Empty;
        }
        if (this.enableLog)
        {
            Debug.Log("Get Server Time:" + dateString);
        }
        if (string.IsNullOrEmpty(dateString))
        {
            // Each empty result starts one more attempt until requestTimes runs out, so with 2
            // there are at most three requests per sync.
            if (requestTimes > 0)
            {
                requestTimes--;
                base.StartCoroutine(RequestServerTime());
            }
        }
        else
        {
            syncTimeFlag = true;
            GameRunningData.Instance.m_ServerTime = dateString;
            localTime = DateTime.Now;
        }
    }

    public DateTime GetTime(bool local = false)
    {
        // Debug mode or the local flag bypasses the server clock entirely.
        if (ALBERIXManager.sharedInstance.debugMode || local)
        {
            return DateTime.Now;
        }
        DateTime result = new DateTime();
        if (this.syncTimeFlag)
        {
            // If parsing fails, result stays at DateTime's default, and the elapsed local time is
            // still added. For example, a sync 90 seconds ago returns the server value plus 90
            // seconds.
            DateTime.TryParse(GameRunningData.Instance.m_ServerTime, out result);
            TimeSpan timeDelay = DateTime.Now - localTime;
            result += timeDelay;
        }
        else
        {
            // Before a sync completes, the last stored server string is returned without
            // adjustment.
            DateTime.TryParse(GameRunningData.Instance.m_ServerTime, out result);
        }
        if (this.enableLog)
        {
            Debug.Log(result);
        }
        return result;
    }

    private void OnApplicationPause(bool pause)
    {
        // Pausing drops the sync. Resuming resets the attempts to 2 and fetches again, so the time
        // spent paused is not covered by the old offset.
        this.localTime = DateTime.Now;
        if (pause)
        {
            this.syncTimeFlag = false;
        }
        else
        {
            this.syncTimeFlag = false;
            this.requestTimes = 2;
            base.StartCoroutine(this.RequestServerTime());
            CallJavaManager.Instance.CheckHasPoJie();
        }
    }

    private string dateString = string.Empty;

    private static ServerTime m_pIns = null;

    public bool enableLog;

    public bool syncTimeFlag;

    private DateTime localTime;

    private int requestTimes = 2;

    private float waitTime = 20f;

    private float yieldWait = 0.5f;
}
