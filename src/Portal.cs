/*
 * Scene object holding an id, set up through Init with a GameObjectPool.
 */
using UnityEngine;

/// <summary>
/// 传送门
/// </summary>
public class Portal : SceneObject
{
    public int id;

    public void Init(GameObjectPool _pool)
    {
    }
}
