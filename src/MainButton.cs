/*
 * A static event shared by every tab button: a click raises it with the button's group and button
 * numbers, and nothing happens when nothing is subscribed.
 */
using System;
using UnityEngine;

/// <summary>
/// 一组页签按钮中的一个：单击时把（组号，按钮号）通知给订阅的界面。
/// </summary>
public class MainButton : MonoBehaviour
{
    /// <summary>
    /// 组号、按钮号
    /// </summary>
    public static event Action<int, int> OnGroupButtonClick;

    public int GroupID;

    public int ButtonID;

    public void OnClick()
    {
        if (OnGroupButtonClick != null)
        {
            OnGroupButtonClick(GroupID, ButtonID);
        }
    }
}
