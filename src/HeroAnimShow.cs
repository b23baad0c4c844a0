using UnityEngine;

/// <summary>
/// 界面上的英雄预览
/// </summary>
public class HeroAnimShow : MonoBehaviour
{
    /// <summary>
    /// 是否随机播放动作
    /// </summary>
    public bool autoRandom;

    public void Init(bool _autoRandom)
    {
        autoRandom = _autoRandom;
    }
}
