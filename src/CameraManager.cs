/*
 * Holds the battle camera instance and the slow-motion timer. SlowAndZoomIn stores the time scale,
 * duration and delay; Update, counting in unscaled time, applies the scale after the delay and
 * sets it back to 1 when the duration runs out. A new call replaces any slow motion that is still
 * pending or running.
 */
using UnityEngine;

/// <summary>
/// 战斗镜头：跟随（CameraFollower）、震屏、慢动作放大。
/// 不绘制，震屏、放大不做；慢动作改变时间缩放，到时恢复。
/// </summary>
public class CameraManager : MonoBehaviour
{
    private static CameraManager m_pIns = null;
    public static CameraManager Instance
    {
        get { return m_pIns; }
    }

    public CameraFollower CameraFollower;

    // 慢动作放大
    float _slowDelay;
    /// <summary>
    /// Real seconds of slow motion left; at 0 or below, Update does nothing.
    /// </summary>
    float _slowTimeLeft;
    float _slowTimeScale = 1f;

    void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// 延迟 _delay 秒后震动 _duration 秒，幅度 _amplitude，共 _times 次（不绘制，不做）
    /// </summary>
    public void ShakeScreen(float _delay, float _duration, float _amplitude, int _times, bool _horizontal)
    {
    }

    /// <summary>
    /// 延迟 _delay 秒后，以 _timeScale 的时间缩放、_zoom 倍放大 _focus，持续 _duration 秒（不受时间缩放影响）
    /// </summary>
    public void SlowAndZoomIn(float _timeScale, Vector3 _focus, float _zoom, float _duration, float _delay = 0f, bool _restore = true)
    {
        _slowTimeScale = _timeScale;
        _slowTimeLeft = _duration;
        _slowDelay = _delay;
        // With no delay, the scale applies now; otherwise Update applies it later.
        if (_slowDelay <= 0f)
        {
            TimeManager.SetTimeScale(_slowTimeScale);
        }
    }

    void Update()
    {
        if (_slowTimeLeft <= 0f)
        {
            return;
        }
        if (_slowDelay > 0f)
        {
            // Unscaled time is used, so the delay and the duration are in real seconds whatever
            // the time scale is.
            _slowDelay -= Time.unscaledDeltaTime;
            if (_slowDelay <= 0f)
            {
                TimeManager.SetTimeScale(_slowTimeScale);
            }
            return;
        }
        // For example, timeScale 0.3, delay 0.5 and duration 1 give a scale of 0.3 from 0.5 s to
        // 1.5 s of real time, then 1.
        _slowTimeLeft -= Time.unscaledDeltaTime;
        if (_slowTimeLeft <= 0f)
        {
            // 期间被暂停（时间缩放已被别处改掉）时不恢复
            if (TimeManager.GetTimeScale() == _slowTimeScale)
            {
                TimeManager.SetTimeScale(1f);
            }
        }
    }
}
