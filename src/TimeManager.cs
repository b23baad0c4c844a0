/*
 * Thin static wrapper that reads and writes Unity's global Time.timeScale.
 */
using UnityEngine;

/// <summary>
/// 游戏时间缩放
/// </summary>
public static class TimeManager
{
    public static float GetTimeScale()
    {
        return Time.timeScale;
    }

    public static void SetTimeScale(float _timeScale)
    {
        Time.timeScale = _timeScale;
    }
}
