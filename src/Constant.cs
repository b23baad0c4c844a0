/*
 * Static settings that ServerControl joins into its signed control request: app ID, key, and
 * endpoints for Android and iOS.
 */
using UnityEngine;

public class Constant
{
    public static string IDG = "YOUR_APP_ID";
    public static string SECRET_KEY = "YOUR_SECRET_KEY";
    //for android
    public static string URL_BASE = "http://control-server.example/waterplanet/control.php";
    //for ios
    public static string URL_BASE_IOS = "http://control-server.example/waterplanet/custom_control_ios.php";
}
