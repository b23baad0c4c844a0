/*
 * Fetches a server-provided feature bitmask and answers whether a given feature flag is on. Update
 * starts RequestFunResult whenever no request is running, none has succeeded and attempts remain.
 * A reply of the form "Info|value" stores value in funString and broadcasts the connection-success
 * message that AdVideoManager listens for. getSpecificFunction then tests a QYSpecificFunction
 * flag against the parsed number; on non-iOS devices, two flags are answered by the platform
 * instead. The component lives on the ServerTime object, and Instance looks it up there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class SpecificFunction : MonoBehaviour
{
    public static SpecificFunction Instance
    {
        get
        {
            if (SpecificFunction.m_pIns == null)
            {
                // Resolves through ServerTime.Instance, which creates the shared object carrying
                // this component if it does not exist yet.
                SpecificFunction.m_pIns = ServerTime.Instance.gameObject.GetComponent<SpecificFunction>();
            }
            return SpecificFunction.m_pIns;
        }
    }
    private void Awake()
    {
        // Only the first instance registers itself; later ones still reset their own request
        // state.
        if (SpecificFunction.m_pIns == null)
        {
            SpecificFunction.m_pIns = this;
        }
        this.requestTimes = 3;
        this.connectSuccess = false;
        this.connecting = false;
    }

    public IEnumerator RequestFunResult()
    {
        this.connecting = true;
        // The hash is the MD5 of IDG, the channel and the secret key concatenated; only IDG and
        // the channel are sent.
        string _hash = StringExtension.Md5Hash(Constant.IDG + CallJavaManager.Instance.GetTDAppChannel() + Constant.SECRET_KEY);
        string url = Constant.URL_BASE + "?idg=" + Constant.IDG + "&idc=" + CallJavaManager.Instance.GetTDAppChannel() + "&hash=" + _hash;
        WWW wwwPost = new WWW(url);
        float stop = Time.time + waitTime;
        while (!wwwPost.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }
        if (!wwwPost.isDone)
        {
            this.funString = string.Empty;
        }
        else if (wwwPost.error != null)
        {
            this.funString = string.Empty;
        }
        else if (wwwPost.text.StartsWith("Info|"))
        {
            Debug.Log("Result:" + wwwPost.text);
            // Only the text after the first pipe is kept, so "Info|6" yields "6" and any later
            // fields are ignored.
            string[] strArray = wwwPost.text.Split(new char[]
            {
                '|'
            });
            if (strArray.Length >= 2)
            {
                this.funString = strArray[1];
            }
            else
            {
                this.funString = string.Empty;
            }
        }
        else
        {
            this.funString = string.Empty;
        }
        if (!string.IsNullOrEmpty(this.funString))
        {
            this.connectSuccess = true;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString());
        }
        // Cleared whether or not the fetch worked, so Update can try again while attempts remain.
        this.connecting = false;
        yield break;
    }

    private void Update()
    {
        if (!this.connectSuccess && !this.connecting && this.requestTimes > 0)
        {
            // Setting connecting here stops the next frame from starting a second request before
            // the coroutine runs.
            this.connecting = true;
            this.requestTimes--;
            base.StartCoroutine(this.RequestFunResult());
        }
    }

    public bool getSpecificFunction(QYSpecificFunction spe)
    {
        if (ALBERIXManager.sharedInstance.MobileType != ALBERIXManager.Mobile_Type.IOS)
        {
            // On non-iOS devices, these two flags come from the platform call and the server mask
            // is not consulted.
            if (spe.Equals(QYSpecificFunction.GiftBoxClilider) || spe.Equals(QYSpecificFunction.Declaration))
            {
                return CallJavaManager.Instance.GetPayScreenIsB();
            }
        }
        // When the Pirate flag is set and the platform check fails, a dialog opens; the requested
        // flag is still evaluated and returned.
        if (this.getSpecificFunction2(QYSpecificFunction.Pirate))
        {
            if (!CallJavaManager.Instance.IsCorrect())
            {
                (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl)
                    .ShowSignatureVerify(GlobalText.ShowPoJie);
            }
        }
        return this.getSpecificFunction2(spe);
    }

    private bool getSpecificFunction2(QYSpecificFunction qf)
    {
        if (!this.connectSuccess)
        {
            // Asking while disconnected restores three attempts, so Update resumes fetching.
            this.requestTimes = 3;
        }
        int num = 0;
        try
        {
            if (string.IsNullOrEmpty(this.funString))
            {
                // An empty mask is treated as 0. A non-numeric mask makes int.Parse throw, which
                // is logged and also yields 0.
                this.funString = "0";
            }
            num = int.Parse(this.funString);
        }
        catch (Exception ex)
        {
            Debug.LogError((ex != null) ? ex.Message : "<null>");
            num = 0;
        }
        // Bitwise test. For example, mask 6 with a flag worth 4 gives 4, so true; with a flag
        // worth 1 it gives 0, so false.
        int num2 = num & (int)qf;
        return num2 != 0;
    }

    private Dictionary<string, string> StringToDictionary(string s)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        string[] pairs = s.Split('&');
        foreach (string pair in pairs)
        {
            string[] keyAndValue = pair.Split('=');
            // Each pair must contain '='; without one, keyAndValue[1] is out of range. A repeated
            // key makes Add throw.
            dictionary.Add(keyAndValue[0], keyAndValue[1]);
        }
        return dictionary;
    }

    private bool CheckFormat(string s)
    {
        // Accepts one or more alphanumeric key=value pairs joined by &, where values may be empty.
        // For example, "a=1&b=" matches but "a=1&" does not.
        Regex regex = new Regex("^([A-Za-z0-9]+=([A-Za-z0-9]*)&)*([A-Za-z0-9]+=([A-Za-z0-9]*))$");
        if (regex.IsMatch(s))
        {
            return true;
        }
        Debug.LogError("The result is not match the pattern");
        return false;
    }

    private static SpecificFunction m_pIns = null;

    private bool connectSuccess;

    private bool connecting;

    private int requestTimes = 3;

    private float waitTime = 20f;

    private float yieldWait = 0.5f;

    public string funString = string.Empty;
}
