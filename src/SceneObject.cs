using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗场景中的物体（角色、掉落、陷阱、传送门、箭头……）的基类。
/// 持有挂在它身上的额外特效（按预制体路径一份）和初始缩放。
/// </summary>
public class SceneObject : MonoBehaviour
{
    /// <summary>
    /// 额外特效：预制体路径 → 实例，由 Util.CoroutineDestroyExtraPrefab / DestroyExtraPrefab 维护
    /// </summary>
    public Dictionary<string, GameObject> _ExtraPrefab;

    /// <summary>
    /// 生成时记录的本地缩放
    /// </summary>
    public Vector3 defaultlocalScale = Vector3.one;

    protected virtual void Update()
    {
    }
}
