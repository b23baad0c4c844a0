using UnityEngine;

/// <summary>
/// 显示时从头播放物体及子物体上的所有 UITweener
/// </summary>
public class PlayAllTweenerWhenEnable : MonoBehaviour
{
    void OnEnable()
    {
        Play(0);
    }

    /// <summary>
    /// 从头播放所有 UITweener。_group 为 NGUI 的 tweenGroup（替身 UITweener 没有分组，全部播放）
    /// </summary>
    public void Play(int _group)
    {
        foreach (UITweener tweener in GetComponentsInChildren<UITweener>())
        {
            tweener.ResetToBeginning();
            tweener.enabled = true;
        }
    }
}
