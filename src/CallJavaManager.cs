/*
 * Forwards calls from Unity to the current Android activity, which the lazily created singleton
 * obtains once through the UnityPlayer class. Each public method first checks that the activity
 * object exists and, if so, calls a Java method by its string name over JNI. When the activity is
 * null, some methods return fixed defaults such as "EditorTest", 1, "1.1" or an immediate
 * successful login, and the rest do nothing. The channel and mobile type are fetched once and
 * cached in fields. The class can also compare the app's signing certificate hash with accepted
 * values and look for installed packages from a fixed list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallJavaManager
{
    /// <summary>
    /// Cached channel name; empty means it has not been fetched yet, and GetTDAppChannel fills it
    /// on first use.
    /// </summary>
    private string TDAppChannel = string.Empty;

    /// <summary>
    /// Cached value from GetPhoneUseMobileType; -1 means it has not been fetched yet.
    /// </summary>
    private int MobileType = -1;

    private AndroidJavaClass _agent;

    private AndroidJavaObject _content;

    public AndroidJavaClass Agent
    {
        get
        {
            return _agent;
        }
    }

    public AndroidJavaObject Content
    {
        get
        {
            return _content;
        }
    }

    public static CallJavaManager Instance
    {
        get
        {
            // The instance is created on first access, and the constructor's JNI lookup runs at
            // that moment.
            if (m_pIns == null && m_pIns == null)
                m_pIns = new CallJavaManager();
            return m_pIns;
        }
    }
    private static CallJavaManager m_pIns = null;

    /// <summary>
    /// A failure here is caught and logged, leaving _agent and/or _content null, and the methods
    /// below treat that as having no native side.
    /// </summary>
    public CallJavaManager()
    {
        try
        {
            _agent = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // currentActivity is the Android activity object that every later Call in this class
            // targets.
            _content = _agent.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
    }

    /// <summary>
    /// 购买物品
    /// 参数:
    /// _payItem: 购买的物品变量
    /// </summary>
    public void Buy(BuyData _payItem, string _receiverName, string _receiveMethod)
    {
        // Only the item's PayCode is passed; the receiver and method names tell the Java side
        // where to send the result as a Unity message.
        if (Content != null)
        {
            Content.Call("Billing",  _payItem.PayCode, _receiverName, _receiveMethod);
        }
    }

    public void Restore()
    {

    }

    public void Exit()
    {
        if (Content != null)
        {
            Content.Call("Exit");
        }
    }

    /// <summary>
    /// Returns the int the Java side reports, or -1 when there is no activity.
    /// </summary>
    public int isMusicOn()
    {
        if (Content != null)
        {
            return Content.Call<int>("isMusicOn");
        }
        return -1;
    }
    public void More()
    {
        if (Content != null)
        {
            Content.Call("More");
        }
    }

    public string GetTDAppChannel()
    {
        // Only a non-empty stored value counts as cached, so a null or empty result from Java is
        // fetched again on every call.
        if (!string.IsNullOrEmpty(TDAppChannel))
        {
            return TDAppChannel;
        }
        if (Content != null)
        {
            TDAppChannel = Content.Call<string>("GetTDAppChannel");
        }
        else
        {
            // Fallback so code that compares channels still gets a value when there is no
            // activity.
            TDAppChannel = "EditorTest";
        }
        return TDAppChannel;
    }

    public int GetPhoneUseMobileType()
    {
        // If Java returns -1, the cache stays empty and the next call asks again.
        if (MobileType != -1)
        {
            return MobileType;
        }
        if (Content != null)
        {
            MobileType = Content.Call<int>("GetPhoneUseMobileType");
        }
        else
        {
            MobileType = 1;
        }
        return MobileType;
    }

    public void ShowBaiduPause()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("ShowBaiduPause");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
    }


    /// <summary>
    /// With an activity, the result comes back later through the named receiver and method. Without
    /// an activity, or when the call throws, "SUCCESS" is passed straight to the login handler so
    /// the login flow still continues.
    /// </summary>
    public void Login(string _receiverName, string _receiveMethod)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("Login", _receiverName, _receiveMethod);
            }
            else
            {
                ALBERIXManager.sharedInstance.LoginResult("SUCCESS");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
            ALBERIXManager.sharedInstance.LoginResult("SUCCESS");
        }
    }

    /// <summary>
    /// Returns false for the "PingCe" channel before any check and true when there is no activity.
    /// Otherwise it compares the hash of the first signing certificate with two accepted values.
    /// The hash read last is stored in a field so later calls can return early.
    /// </summary>
    public bool IsCorrect()
    {
        if (GetTDAppChannel().Equals("PingCe"))
        {
            return false;
        }
        if (Content != null)
        {
            // The field starts at 0, so the first call always goes on to read the certificate.
            if (check(hashCode))
            {
                return true;
            }
            AndroidJavaObject pm = Content.Call<AndroidJavaObject>("getPackageManager");
            string packageName = Content.Call<string>("getPackageName");
            // GET_SIGNATURES is read as a static int through the PackageManager object and then
            // passed as the flags to getPackageInfo.
            int flag = pm.GetStatic<int>("GET_SIGNATURES");

            AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, flag);

            AndroidJavaObject[] ss = packageInfo.Get<AndroidJavaObject[]>("signatures");
            // An empty or missing signatures array makes the check fail.
            if (ss != null && ss.Length>0)
            {
                hashCode = ss[0].Call<int>("hashCode");
                Debug.Log("获取到的hashCode："+hashCode);
                return check(hashCode);
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    int hashCode;
    /// <summary>
    /// Linear search over the two accepted hashes; the parameter hides the field of the same name.
    /// </summary>
    private bool check(int hashCode)
    {
        int[] correctCodes = new int[] { -1897326800, -2020137424 };

        foreach (int item in correctCodes)
        {
            if (item==hashCode)
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// The Java side gets the receiver's GameObject name, because callbacks reach Unity by object
    /// name and method name.
    /// </summary>
    public void registCallback(MonoBehaviour _receiver, string _receiveMethod)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("InitWebView", _receiver.gameObject.name, _receiveMethod);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
    }
    public void openUrl(string _url)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("OpenURL", _url);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
    }

    public void SetPushTime(int pushIndex, int timeMinlater, string title, string content)
    {
        try
        {
            if (Content != null)
            {
                // The four values are joined into one ';'-separated string; for example 2, 30,
                // "Hi", "Back" becomes "2;30;Hi;Back".
                Content.Call("SetPushTime",pushIndex+";"+ timeMinlater + ";" + title + ";" + content);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
    }
    public void SetPushSwitch(int isopen)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("SetPushSwitch", isopen);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
    }

    public void joinQQGroup()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("joinQQGroup");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
    }
    
    /// <summary>
    /// Returns "1.1" when there is no activity or when the call throws.
    /// </summary>
    public string getVersionName()
    {
        try
        {
            if (Content != null)
            {
                return Content.Call<string>("getVersionName");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e == null ? "<null>" : e.Message);
        }
        return "1.1";
    }
    public void SplashOver()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("SplashOver");
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Returns false both when there is no activity and when the call throws.
    /// </summary>
    public bool GetPayScreenIsB()
    {
        try
        {
            if (Content != null)
            {
                return Content.Call<bool>("GetPayScreenIsB");
            }
        }
        catch
        {

            return false;
        }
        return false;
    }


    /// <summary>
    /// Plays the movie through Unity's Handheld API on a black background; any input cancels
    /// playback.
    /// </summary>
    public void PlayFullScreenMovie(string fileName)
    {
        Handheld.PlayFullScreenMovie(fileName, Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    /// <summary>
    /// Asks the Java HasApk method about each package name in turn. On the first hit it fetches
    /// that app's display name, opens the dialog panel with the formatted message and stops.
    /// Exceptions are swallowed, so a failure shows nothing.
    /// </summary>
    public void CheckHasPoJie()
    {
        try
        {
            if (Content != null)
            {
                List<string> pknames = new List<string>();
                pknames.Add("com.thirdmoney.crack");
                pknames.Add("com.paojiao.youxia");
                pknames.Add("com.saitesoft.gamecheater");
                pknames.Add("org.sbtools.master");
                pknames.Add("org.sbtools.gamehack");
                pknames.Add("idv.aqua.bulldog");
                pknames.Add("com.zhangkongapp.joke.bamenshenqi");
                pknames.Add("com.xiongmaoxia.gameassistant");
                pknames.Add("com.uucun113393.android.cms");
                pknames.Add("com.paojiao.backupmanager");
                pknames.Add("com.muzhiwan.gamehelper.memorymanager");
                pknames.Add("com.lizimodifier");
                pknames.Add("com.joke.bamenzhushou");
                pknames.Add("com.huluxia.gametools");
                pknames.Add("com.guangsu.browser");
                pknames.Add("com.cih.gamecih2");
                pknames.Add("com.android.xxx");
                pknames.Add("cn.mc1.sq");
                pknames.Add("catch_.me_.if_.you_.can_");
                pknames.Add("com.xxAssistant");
                pknames.Add("com.huang.hl");
                pknames.Add("com.huati");
                pknames.Add("com.cyjh.gundam");
                pknames.Add("com.huati");
                pknames.Add("com.igamecool");
                pknames.Add("com.iplay.assistant");
                pknames.Add("com.oozhushou");
                pknames.Add("com.touch18.tools");
                pknames.Add("com.work.kyo.fuzhu");
                pknames.Add("com.youxi.market2");

                // List order decides which app is reported when more than one is installed.
                foreach (string pkName in pknames)
                {
                    if (Content.Call<bool>("HasApk", pkName))
                    {
                        string appName = Content.Call<string>("GetAppName", pkName);
                        ((HudManager.Instance.OpenHud(HudType.PanelDialog, false).BaseWin)as DialogUIControl).ShowSignatureVerify(string.Format(GlobalText.ShowPoJie1, appName));
                        return;
                    }
                }

            }
        }
        catch
        {

        }
    }
}
