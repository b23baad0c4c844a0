using UnityEngine;

/// <summary>
/// 敌人：血量、伤害、速度、攻击距离、类型取 Zombie.csv 中 id 的行。
/// Attacking、Free 走向主角并在攻击距离内每秒打它一次；Static、Passive、Guard 站着不动。
/// </summary>
public class Zombie : Character
{
    /// <summary>
    /// 关卡表未指定掉落时的默认掉落
    /// </summary>
    public static string lootPrefabPath = "Prefab/Loot/Gold";

    /// <summary>
    /// 两次攻击的间隔（秒）
    /// </summary>
    const float AttackInterval = 1f;

    public ZombieAttackMode attackMode;
    public ZombieData zombieData;

    float _attackCooldown;

    public override void Init(GameObjectPool _pool)
    {
        // id must be set first. The data is read before base.Init so that type and lifeMax are
        // ready for it.
        zombieData = DataManager.Zombies.GetObject(id);
        type = zombieData.Type;
        lifeMax = zombieData.Life;
        _attackCooldown = 0f;
        base.Init(_pool);
    }

    public override bool IsZombie()
    {
        return true;
    }

    protected override void Update()
    {
        BattleScene scene = BattleScene.Instance;
        // Only Attacking and Free act; the other modes stay put.
        if (ignoreUpdate || Dying || scene.isComplete || (attackMode != ZombieAttackMode.Attacking && attackMode != ZombieAttackMode.Free))
        {
            return;
        }
        Character hero = scene.hero;
        if (hero.Dying)
        {
            return;
        }
        Vector3 delta = hero.transform.position - transform.position;
        // The zombie faces the hero.
        Flipped = delta.x < 0f;
        // This counts down while walking too, so the first hit on arrival lands at once.
        _attackCooldown -= Time.deltaTime;
        if (Mathf.Abs(delta.x) <= zombieData.AttackRange && Mathf.Abs(delta.y) <= 0.5f)
        {
            if (_attackCooldown <= 0f)
            {
                _attackCooldown = AttackInterval;
                // 无尽模式按当前层的行
                QuestObjective_StageForEndless floor = scene.quest.objectives_stage as QuestObjective_StageForEndless;
                hero.TakeDamage(zombieData.Damage * (floor != null ? floor.levelData : scene.levelData).DamageScale);
            }
            // In range the zombie stops moving.
            return;
        }
        float step = zombieData.MoveSpeed * Time.deltaTime;
        // Snapping when within one step avoids overshooting and covers zero distance, where
        // dividing by magnitude would give NaN.
        transform.position = delta.magnitude <= step ? hero.transform.position : transform.position + delta / delta.magnitude * step;
    }
}
