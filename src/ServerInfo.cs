/*
 * Parses the control response JSON and copies keys segment_0 to segment_8 into string fields,
 * defaulting missing keys to "0". segment_9 is not set by the constructor and stays empty.
 * ToString returns the parsed JSON as text.
 */
using UnityEngine;
using LitJson;

public class ServerInfo
{
    private JsonData gInfoJson;

    //逻辑开关
    public string segment_0 = string.Empty;
    public string segment_1 = string.Empty;
    public string segment_2 = string.Empty;

    //活动天数
    public string segment_3 = string.Empty;
    public string segment_4 = string.Empty;
    public string segment_5 = string.Empty;

    //文本信息
    public string segment_6 = string.Empty;
    public string segment_7 = string.Empty;
    public string segment_8 = string.Empty;


    //温泉联动
    public string segment_9 = string.Empty;

    public ServerInfo(string jsonData)
    {
        gInfoJson = JsonMapper.ToObject(jsonData);

        if (null != gInfoJson)
        {
            //逻辑开关
            //声明合规 注册界面和设置界面
            segment_0 = getData("segment_0");
            //活动号码检测
            segment_1 = getData("segment_1");
            //礼包购买页是否打开
            segment_2 = getData("segment_2");

            //活动天数
            segment_3 = getData("segment_3");
            segment_4 = getData("segment_4");
            segment_5 = getData("segment_5");

            //文本信息
            //商店页的广告
            segment_6 = getData("segment_6");
            //返回活动时间段的开启提示语
            segment_7 = getData("segment_7");
            //返回活动时间段的关闭提示语
            segment_8 = getData("segment_8");
        }
    }

    /// <summary>
    /// Returns the key's value as text, or _default when there is no JSON or no such key.
    /// </summary>
    private string getData(string _key, string _default = "0") { return gInfoJson != null && gInfoJson.ContainsKey(_key) ? gInfoJson[_key].ToString() : _default; }

    public override string ToString()
    {
        return gInfoJson.ToString();
    }
}
