using UnityEngine;

/// <summary>
/// 界面上的英雄预览
/// </summary>
public class HeroAnimShow : MonoBehaviour
{
    public void Init(bool _autoRandom)
    {
    }
}
