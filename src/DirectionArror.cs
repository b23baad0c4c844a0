/*
 * Pooled arrow that returns itself to its pool in Update once the battle hero's x passes its own.
 * Init must run first, because Update uses the pool.
 */
using UnityEngine;

/// <summary>
/// 指示前进方向的箭头，主角走过它后收起
/// </summary>
public class DirectionArror : SceneObject
{
    public int id;

    protected GameObjectPool _pool;

    public void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
    }

    protected override void Update()
    {
        Character hero = BattleScene.Instance.hero;
        if (hero != null && hero.transform.position.x > transform.position.x)
        {
            _pool.Return(gameObject);
        }
    }
}
