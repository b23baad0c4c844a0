using UnityEngine;

/// <summary>
/// 指示前进方向的箭头
/// </summary>
public class DirectionArror : SceneObject
{
    public int id;

    protected GameObjectPool _pool;

    public void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
    }
}
