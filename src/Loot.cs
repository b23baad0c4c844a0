using UnityEngine;

/// <summary>
/// 掉落物（金币、宝石……）
/// </summary>
public class Loot : SceneObject
{
    /// <summary>
    /// 数值（金币数、宝石数）
    /// </summary>
    public int value;
    /// <summary>
    /// 预制体路径，回池用
    /// </summary>
    public string resourcePath;

    protected GameObjectPool _pool;

    public virtual void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
    }

    public void MyDestroy()
    {
        if (_pool != null)
        {
            _pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
