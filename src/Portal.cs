using UnityEngine;

/// <summary>
/// 传送门
/// </summary>
public class Portal : SceneObject
{
    public int id;

    protected GameObjectPool _pool;

    public void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
    }
}
