/*
 * Each frame, while the battle runs and the hero is not dying, the trap counts down a cooldown. It
 * hits the hero when the hero is within the row's attack range horizontally and within 0.5
 * vertically, and each hit restarts a one-second cooldown.
 */
using UnityEngine;

/// <summary>
/// 陷阱：主角在它的攻击距离内时每秒受一次伤害（伤害、距离取 Zombie.csv 中 id 的行）
/// </summary>
public class Trap : SceneObject
{
    public int id;

    float _cooldown;

    public void Init(GameObjectPool _pool)
    {
        _cooldown = 0f;
    }

    protected override void Update()
    {
        BattleScene scene = BattleScene.Instance;
        if (scene.isComplete || scene.hero.Dying)
        {
            return;
        }
        _cooldown -= Time.deltaTime;
        ZombieData data = DataManager.Zombies.GetObject(id);
        Vector3 delta = scene.hero.transform.position - transform.position;
        if (_cooldown <= 0f && Mathf.Abs(delta.x) <= data.AttackRange && Mathf.Abs(delta.y) <= 0.5f)
        {
            _cooldown = 1f;
            // Damage scales with the level's DamageScale, e.g. 20 × 1.5 = 30.
            scene.hero.TakeDamage(data.Damage * scene.levelData.DamageScale);
        }
    }
}
