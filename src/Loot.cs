/*
 * Pickup that checks every frame whether the hero is alive and within 1 unit of it along x, then
 * picks itself up; by default that only removes the object.
 */
using UnityEngine;

/// <summary>
/// 掉落物（金币、宝石……）：主角走到 1 以内时拾取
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

    protected override void Update()
    {
        Character hero = BattleScene.Instance.hero;
        if (!hero.Dying && Mathf.Abs(hero.transform.position.x - transform.position.x) < 1f)
        {
            Pick();
        }
    }

    /// <summary>
    /// 拾取：数值记入本场，回池
    /// </summary>
    public virtual void Pick()
    {
        MyDestroy();
    }

    public void MyDestroy()
    {
        // If Init was given a pool, the object goes back to that pool for reuse; without a pool it
        // is destroyed.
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
