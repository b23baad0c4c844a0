// Stand-in for the Android device side of the game (the game's activity, the Android package manager
// and the native event manager). Not a Unity API: AndroidJavaObject/AndroidJavaClass calls end here.
// Each answer is computed from the call. Answers the device sends back to the game go, as on the real
// device, through GameObject.Find(receiver).SendMessage(method, text).
namespace UnityEngine
{
    public static class AndroidDevice
    {
        public const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        public const string ActivityClass = "android.app.Activity";
        public const string PackageManagerClass = "android.content.pm.PackageManager";
        public const string PackageInfoClass = "android.content.pm.PackageInfo";
        public const string EventManagerClass = "com.drabenor.shenmiaoshalu.EventModule.EventManager";
        public const string PackageName = "com.drabenor.shenmiaoshalu";

        /// <summary>
        /// TEST HOOK, only a test's own call may set it: true makes Billing answer
        /// "SUCCESS;1;" + payCode (paid). Otherwise, always, Billing answers "FAIL;1;" + payCode (unpaid).
        /// </summary>
        public static bool TestPaid = false;

        /// <summary>
        /// Answers a call, a static call or a field read on an object of the given Java class.
        /// Null when there is no answer (void calls, unknown calls).
        /// </summary>
        public static object Answer(string _className, string _member, object[] _args)
        {
            switch (_className)
            {
                case UnityPlayerClass:
                    if (_member == "currentActivity")
                    {
                        return new AndroidJavaObject(ActivityClass);
                    }
                    break;
                case ActivityClass:
                    return AnswerActivity(_member, _args);
                case PackageManagerClass:
                    if (_member == "GET_SIGNATURES")
                    {
                        return 64;
                    }
                    if (_member == "getPackageInfo")
                    {
                        return new AndroidJavaObject(PackageInfoClass);
                    }
                    break;
                case PackageInfoClass:
                    if (_member == "signatures")
                    {
                        // 没有签名：签名校验不通过
                        Debug.Log("[Device] " + PackageName + " has no signature");
                        return null;
                    }
                    break;
                case EventManagerClass:
                    if (_member == "SendEventToNative")
                    {
                        Debug.Log("[Device] EventManager.SendEventToNative " + Text(_args));
                        return "0";
                    }
                    break;
            }
            Debug.Log("[Device] unknown call " + _className + "." + _member + " " + Text(_args));
            return null;
        }

        private static object AnswerActivity(string _method, object[] _args)
        {
            switch (_method)
            {
                case "GetPhoneUseMobileType":
                    string type = System.Environment.GetEnvironmentVariable("DEVICE_PHONE_TYPE");
                    return string.IsNullOrEmpty(type) ? 1 : int.Parse(type);
                case "GetTDAppChannel":
                    return "EditorTest";
                case "Billing":
                    string payCode = _args[0].ToString();
                    Debug.Log("[Device] Billing " + payCode + (TestPaid ? " paid (test)" : " unpaid"));
                    SendToGame(_args[1].ToString(), _args[2].ToString(), (TestPaid ? "SUCCESS;1;" : "FAIL;1;") + payCode);
                    return null;
                case "Login":
                    Debug.Log("[Device] Login");
                    SendToGame(_args[0].ToString(), _args[1].ToString(), "SUCCESS");
                    return null;
                case "isMusicOn":
                    return 1;
                case "getVersionName":
                    return "1.0";
                case "GetPayScreenIsB":
                    return false;
                case "HasApk":
                    return false;
                case "getPackageManager":
                    return new AndroidJavaObject(PackageManagerClass);
                case "getPackageName":
                    return PackageName;
                case "OpenURL":
                case "SetPushTime":
                case "SetPushSwitch":
                case "Exit":
                case "More":
                case "joinQQGroup":
                case "ShowBaiduPause":
                case "SplashOver":
                case "InitWebView":
                    Debug.Log("[Device] " + _method + " " + Text(_args));
                    return null;
            }
            Debug.Log("[Device] unknown call " + ActivityClass + "." + _method + " " + Text(_args));
            return null;
        }

        private static void SendToGame(string _receiver, string _method, string _text)
        {
            GameObject go = GameObject.Find(_receiver);
            if (go == null)
            {
                Debug.LogWarning("[Device] no receiver " + _receiver + " for " + _method + "(" + _text + ")");
                return;
            }
            go.SendMessage(_method, _text);
        }

        private static string Text(object[] _args)
        {
            if (_args == null)
            {
                return string.Empty;
            }
            return string.Join(", ", System.Array.ConvertAll(_args, a => a == null ? "null" : a.ToString()));
        }
    }
}
