using UnityEngine;

/// <summary>
/// 陷阱
/// </summary>
public class Trap : SceneObject
{
    public int id;

    protected GameObjectPool _pool;

    public void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
    }
}
