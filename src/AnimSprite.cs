/*
 * Records the starting local poses of an object's transforms and tweens the tint and opacity of a
 * set of sprites. ChangeColor and ChangeAlpha store a target and a rate, then arm a flag at once
 * or through Invoke after a delay. While a flag is set, Update lerps every sprite toward the
 * target each frame. ResetColor clears both flags and paints every sprite opaque white.
 * ResetTransformPos walks the list that InitTransformPos builds, so InitTransformPos must run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InitTransInfo
{
    public Transform t;
    public Vector3 InitPos;
    public Vector3 InitRots;
}

public class AnimSprite : MonoBehaviour
{
    public List<SpriteRenderer> SpriteRenders;
    public List<Gravity> Gravitys;
    public List<GameObject> dieHides;

    private bool _changeColor;
    private float _delayColor;
    private bool _changeAlpha;

    private Vector4 _targetColor = new Vector4(1f, 1f, 1f, 1f);
    private float _t = 0.1f;
    private float _targetAlpha = 1f;
    private float _tAlpha = 0.1f;
    private float _delayAlpha = 1f;

    public List<InitTransInfo> InitTransInfos;

    private void Init()
    {
    }

    public void InitTransformPos()
    {
        // The result includes this object's own transform and, by default, only active children.
        Transform[] transforms = GetComponentsInChildren<Transform>();
        InitTransInfos = new List<InitTransInfo>();

        foreach (var t in transforms)
        {
            InitTransInfo info = new InitTransInfo();
            info.t = t;
            info.InitPos = t.localPosition;
            info.InitRots = t.localEulerAngles;

            InitTransInfos.Add(info);
        }
    }

    public void ResetTransformPos()
    {
        foreach (var info in InitTransInfos)
        {
            info.t.localPosition = info.InitPos;
            info.t.localEulerAngles = info.InitRots;
        }
    }

    public void ResetColor()
    {
        _changeColor = false;
        _targetColor = new Vector4(1f, 1f, 1f, 1f);
        _t = 0.1f;
        _delayColor = 0f;

        _changeAlpha = false;
        _targetAlpha = 1f;
        _tAlpha = 0.1f;
        _delayAlpha = 1f;

        for (int i = 0; i < SpriteRenders.Count; i++)
        {
            SpriteRenders[i].color = new Color(_targetColor.x, _targetColor.y, _targetColor.z, _targetAlpha);
        }
    }

    void Update()
    {
        if (_changeColor)
        {
            ChangeColor();
        }

        if (_changeAlpha)
        {
            ChangeAlpha();
        }
    }

    void ChangeColor()
    {
        for (int i = 0; i < SpriteRenders.Count; i++)
        {
            // The target takes each sprite's current alpha, so the colour lerp leaves opacity to
            // ChangeAlpha.
            _targetColor = new Color(_targetColor.x, _targetColor.y, _targetColor.z, SpriteRenders[i].color.a);
            // The fraction _t is applied per frame without deltaTime: with t = 0.1, each frame
            // closes a tenth of the remaining gap.
            SpriteRenders[i].color = Vector4.Lerp(SpriteRenders[i].color, _targetColor, _t);
        }
    }

    void ChangeAlpha()
    {
        for (int i = 0; i < SpriteRenders.Count; i++)
        {
            // Here the rate is scaled by deltaTime: a rate of 1.7 at 60 fps moves about 0.028 of
            // the gap per frame, and Mathf.Lerp clamps the fraction to 1.
            SpriteRenders[i].color = new Color(SpriteRenders[i].color.r, SpriteRenders[i].color.g, SpriteRenders[i].color.b, Mathf.Lerp(SpriteRenders[i].color.a, _targetAlpha, _tAlpha * Time.deltaTime));
        }
    }

    /// <summary>
    /// Changes the color.
    /// </summary>
    /// <param name="color">Color.</param>
    /// <param name="t">T.</param>
    /// <param name="delay">Delay.</param>
    /// <param name="resetTime">  -1:no reset, others:reset after this time.</param>
    /// <param name="resetBeforePlay">If set to <c>true</c> reset before play.</param>
    public void ChangeColor(Vector4 color, float t, float delay = 0f, float resetTime = -1f, bool resetBeforePlay = false)
    {
        if (resetBeforePlay)
        {
            ResetColor();
        }

        // A reset scheduled by an earlier call is dropped so it cannot cut this change short.
        CancelInvoke("ResetColor");

        _targetColor = color;
        _t = t;
        _delayColor = delay;

        if (_delayColor == 0f)
        {//Change immediately
            TriggerColor();
        }
        else
        {
            //After delay
            Invoke("TriggerColor", _delayColor);
        }

        // A resetTime of -1 means no reset; any other value schedules ResetColor after that many
        // seconds.
        if (resetTime != -1f)
        {
            Invoke("ResetColor", resetTime);
        }
    }

    public void ChangeAlpha(float alpha, float t, float delay)
    {
        CancelInvoke("ResetColor");

        _targetAlpha = alpha;
        _tAlpha = t;
        _delayAlpha = delay;

        if (_delayAlpha == 0f)
        {//Change immediately
            TriggerAlpha();
        }
        else
        {
            //After delay
            Invoke("TriggerAlpha", _delayAlpha);
        }
    }

    void TriggerColor()
    {
        _changeColor = true;
    }

    void TriggerAlpha()
    {
        _changeAlpha = true;
    }
}
