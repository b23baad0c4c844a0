/*
 * A pooled area-damage object. OnAttack plays the optional hit sound and damages every enemy whose
 * position falls inside a box centred on this object. OnMyDestroy returns the object to the pool
 * set by Init, or destroys it when no pool was given.
 */
using UnityEngine;

/// <summary>
/// 一次范围伤害（爆炸等）：对 damageRange 内的敌人造成 damage
/// </summary>
public class DamageBody : SceneObject
{
    public int attackType;
    public string hitSound;
    public float damage;
    /// <summary>
    /// 以自身为中心的 x、y 半径
    /// </summary>
    public Vector2 damageRange;

    GameObjectPool _pool;

    public void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
    }

    /// <summary>
    /// 伤害范围内所有敌人（调用方只传 _target = null）
    /// </summary>
    public void OnAttack(Character _target)
    {
        if (!string.IsNullOrEmpty(hitSound))
        {
            AudioManager.PlaySound(hitSound, 0.1f, 1f);
        }
        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {
            Vector3 delta = enemy.transform.position - transform.position;
            // The test is a box, not a circle, and its edges count as inside. With damageRange
            // (2,1), an enemy offset by (1.5,0.8) is hit and one offset by (1.5,1.2) is not.
            if (Mathf.Abs(delta.x) <= damageRange.x && Mathf.Abs(delta.y) <= damageRange.y)
            {
                enemy.TakeDamage(damage);
            }
        }
    }

    public void OnMyDestroy()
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
