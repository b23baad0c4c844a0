/*
 * Fetches the server control configuration on iOS and caches it as a ServerInfo. Update starts
 * RequestServer while not connected, not already connecting, with retries left, and only when
 * ALBERIXManager reports IOS; each start consumes one of the 3 attempts. RequestServer sends a
 * hash-signed GET and polls for up to 30 s. It accepts only an "Info|" reply whose third field is
 * longer than 3 characters, then broadcasts SPECIFICFUNTION_CONN_SUCCESS. GetServerInfo returns
 * the cached data or a default while refilling the attempt budget.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using Broadcast;

public class ServerControl : MonoBehaviour
{
    private ServerInfo m_ServerInfo;

    private string channelID;
    //连接信息
    private bool connectSuccess;
    private bool connecting;
    
    private float waitTime = 30f;
    private float yieldWait = 0.5f;

    /// <summary>
    /// Awake overwrites this to 3.
    /// </summary>
    private int requestTimes = 2;

    /// <summary>
    /// 服务器返回信息
    /// </summary>
    string dataString = string.Empty;

    private string dev = "PRD";

    public static ServerControl Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = ServerTime.Instance.gameObject.GetComponent<ServerControl>();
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

        m_ServerInfo = null;
        requestTimes = 3;

        channelID = "apple";
        connectSuccess = false;
        connecting = false;
    }

    public ServerInfo GetServerInfo()
    {
        if (m_ServerInfo != null)
        {
            return m_ServerInfo;
        }
        // This only refills the attempts; Update makes the request, so callers get defaults until
        // a later frame succeeds.
        GetServerControlInfo();

        // Default info with segment_0 and segment_1 set to "0".
        return new ServerInfo(string.Empty) { segment_0 = "0", segment_1 = "0" };
    }
    /// <summary>
    /// 频度限制
    /// </summary>
    private void GetServerControlInfo()
    {
        //连接失败则重置 连接次数
        if (!connectSuccess)
        {
            requestTimes = 3;
        }
    }

    /// <summary>
    /// 请求服务器控制
    /// </summary>
    public IEnumerator RequestServer()
    {
        connecting = true;

        // The hash input order is IDG, channel, dev, key; the request carries the first three in
        // plain text beside the hash.
        string _hash = (Constant.IDG + channelID + dev + Constant.SECRET_KEY).Md5Hash();
        string _url = Constant.URL_BASE_IOS + "?idg=" + Constant.IDG + "&idc=" + channelID + "&dev=" + dev + "&hash=" + _hash;

        Debug.LogError(gameObject.name + ">>>>>>>>>>>>>>>>>>>ServerControl :" + _url);

        WWW wwwPost = new WWW(_url);
        float stop = Time.time + waitTime;

        while (!wwwPost.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }

        if (!wwwPost.isDone)
        {
            dataString = string.Empty;
        }
        else if (wwwPost.error != null)
        {
            dataString = string.Empty;
        }
        else if (wwwPost.text.StartsWith("Info|"))
        {
            string[] wwwStr = wwwPost.text.Split('|');
            // For example, "Info|x|{...}" is accepted if "{...}" exceeds 3 characters, while
            // "Info|x|{}" is rejected.
            if(wwwStr.Length >= 3 && wwwStr[2].Length > 3)
            {
                dataString = wwwStr[2];
                m_ServerInfo = new ServerInfo(dataString);
                connectSuccess = true;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString());
            }
            else
            {
                dataString = string.Empty;
            }
        }
        else
        {
            dataString = string.Empty;
        }
        Debug.LogError(gameObject.name + ">>>>>>>>>>>>>>>>>>>ServerControl :" + dataString);
        // Reset on every path so Update can retry while attempts remain.
        connecting = false;
    }

    private void Update()
    {
        if (!connectSuccess && !connecting && requestTimes > 0)
        {
            if (ALBERIXManager.sharedInstance.MobileType == ALBERIXManager.Mobile_Type.IOS)
            {
                connecting = true;
                // The attempt is counted only when a request actually starts, so non-iOS devices
                // keep their budget.
                requestTimes--;
                StartCoroutine(RequestServer());
            }
        }
    }
    private static ServerControl m_pIns = null;
}
