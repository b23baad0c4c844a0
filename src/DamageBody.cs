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
    /// 伤害 _target；_target 为 null 时伤害范围内所有敌人
    /// </summary>
    public void OnAttack(Character _target)
    {
        if (!string.IsNullOrEmpty(hitSound))
        {
            AudioManager.PlaySound(hitSound, 0.1f, 1f);
        }
        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {
            if (enemy.Dying || enemy.IsHero())
            {
                continue;
            }
            if (_target != null && enemy != _target)
            {
                continue;
            }
            Vector3 delta = enemy.transform.position - transform.position;
            if (_target == null && (Mathf.Abs(delta.x) > damageRange.x || Mathf.Abs(delta.y) > damageRange.y))
            {
                continue;
            }
            enemy.TakeDamage(damage);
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
