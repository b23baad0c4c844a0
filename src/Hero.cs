/*
 * Runs a hero in battle. Init loads the hero's data, takes life and speed from HeroControler,
 * resets its state and narrows the vertical move range to the scene's range. On each Update the
 * leader moves sideways by moveDir within moveRange. A partner copies the leader's position plus
 * PartnerPos1, its facing and its firing. The fire cooldown counts down every frame. When firing
 * and ready, Fire damages the nearest living on-screen enemy ahead and updates the scene's
 * counters. Taking damage breaks the combo, and only the leader's death ends the battle.
 */
using System;
using UnityEngine;

/// <summary>
/// 英雄（主角 Type 100、队友 Type 200），也用作界面上的英雄预览（ignoreUpdate）。
/// 主角按战斗界面的按钮行走（moveDir）、开火（firing）；队友跟在主角身后，随主角开火。
/// </summary>
public class Hero : Character
{
    /// <summary>
    /// The same path is used both to borrow the text and to find its pool.
    /// </summary>
    public const string DamageTextFilePath = "Prefab/UI/NewDamageText";

    public HeroData heroData;
    public HeroState heroState;
    /// <summary>
    /// 防御类型，传给血条
    /// </summary>
    public int defenceType;
    public LifeBar lifeBar;
    public Shadow shadow;

    /// <summary>
    /// 武器挂点
    /// </summary>
    public Transform weaponMount;
    public BattleWeapon[] weapons;
    /// <summary>
    /// 当前武器在 weapons 中的位置，-1 为没有
    /// </summary>
    public int weaponIndex = -1;

    /// <summary>
    /// 相对主角的出场位置（主角为 0）
    /// </summary>
    public Vector3 PartnerPos1;

    /// <summary>
    /// 本场造成/受到的伤害统计
    /// </summary>
    public float m_DamageOutput;
    public float m_DamageOutputTimes;
    public float m_TakeDamage;
    public float m_TakeDamageTimes;

    /// <summary>
    /// 行走方向：1 前进，-1 后退，0 站住
    /// </summary>
    public int moveDir;
    /// <summary>
    /// 是否在开火
    /// </summary>
    public bool firing;

    float _moveSpeed;
    float _fireCooldown;

    public override void Init(GameObjectPool _pool)
    {
        heroData = DataManager.GetBaseHeroData(id);
        lifeMax = HeroControler.Instance.GetCurFinalLife(id);
        _moveSpeed = HeroControler.Instance.GetCurFinalSpeed(heroData);
        base.Init(_pool);
        heroState = HeroState.Normal;
        moveDir = 0;
        firing = false;
        if (BattleScene.Instance != null && BattleScene.Instance.levelData != null)
        {
            // Keeps x and width and replaces the y range. For example, YMin -2 and YMax 1 give y
            // -2 and height 3.
            moveRange = new Rect(moveRange.x, BattleScene.Instance.moveRangeYMin, moveRange.width, BattleScene.Instance.moveRangeYMax - BattleScene.Instance.moveRangeYMin);
        }
    }

    public override bool IsHero()
    {
        return true;
    }

    /// <summary>
    /// weapons 填好后调用
    /// </summary>
    public void InitWeapon()
    {
        UpdateWeapon(null);
    }

    /// <summary>
    /// 换到 weaponIndex 指向的武器：按它的射击间隔重新冷却（武器模型不绘制），完成后调用 _callback
    /// </summary>
    public void UpdateWeapon(Action _callback)
    {
        // With weaponIndex at -1 the cooldown is left unchanged, but the callback still runs.
        if (weaponIndex >= 0 && weapons[weaponIndex] != null)
        {
            _fireCooldown = DataManager.GetBaseWeaponData(weapons[weaponIndex].WeaponId).Cooldown;
        }
        if (_callback != null)
        {
            _callback();
        }
    }

    protected override void Update()
    {
        BattleScene scene = BattleScene.Instance;
        // Preview heroes with ignoreUpdate, dying heroes and heroes in a finished scene do
        // nothing.
        if (ignoreUpdate || Dying || scene == null || scene.isComplete)
        {
            return;
        }
        lifeBar.SetLife(life, lifeMax);
        Hero leader = scene.GetHero();
        if (leader != this)
        {
            transform.position = leader.transform.position + PartnerPos1;
            Flipped = leader.Flipped;
            // A partner stops firing once the leader is dying.
            firing = leader.firing && !leader.Dying;
        }
        else if (moveDir != 0)
        {
            Flipped = moveDir < 0;
            Vector3 pos = transform.position;
            // For example, x 5, speed 2, a frame of 0.1 and moveDir 1 give 5.2, then the result is
            // clamped to moveRange.x through moveRange.x + width.
            pos.x = Mathf.Clamp(pos.x + moveDir * _moveSpeed * Time.deltaTime, moveRange.x, moveRange.x + moveRange.width);
            transform.position = pos;
        }
        // The cooldown keeps falling while the hero is not firing, so the first shot after a pause
        // fires at once.
        _fireCooldown -= Time.deltaTime;
        if (firing && _fireCooldown <= 0f && weaponIndex >= 0)
        {
            Fire();
        }
    }

    /// <summary>
    /// 当前武器向前方（朝向一侧、屏幕内）最近的敌人开一枪，伤害取武器升级行，乘连击与战力加成
    /// </summary>
    void Fire()
    {
        BattleScene scene = BattleScene.Instance;
        int weaponId = weapons[weaponIndex].WeaponId;
        // The cooldown resets before the target search. A shot with no target still waits the full
        // cooldown and counts in _fireCounter but not in _hitCounter.
        _fireCooldown = DataManager.GetBaseWeaponData(weaponId).Cooldown;
        scene._fireCounter++;
        Character target = null;
        float nearest = float.MaxValue;
        foreach (Character enemy in scene.GetEnemies())
        {
            // Distance is measured along the facing direction. For a hero at x 0 facing right, an
            // enemy at -1 is skipped and one at 3 qualifies.
            float ahead = (enemy.transform.position.x - transform.position.x) * (Flipped ? -1f : 1f);
            if (!enemy.Dying && ahead >= 0f && ahead < nearest && Util.IsInScreen(enemy.transform))
            {
                target = enemy;
                nearest = ahead;
            }
        }
        if (target == null)
        {
            return;
        }
        scene._hitCounter++;
        Combo.ComboCounter++;
        scene.maxCombo = Mathf.Max(scene.maxCombo, Combo.ComboCounter);
        WeaponUpgrades upgrades = DataManager.WeaponUpgrades.GetObject(weaponId);
        // For example, a roll of 15, a combo scale of 1.2 and a FightingBuff of 0.5 give 15 × 1.2
        // × 1.5 = 27.
        float damage = UnityEngine.Random.Range(upgrades.DamageMin, upgrades.DamageMax) * scene.comboDamageScale * (1f + scene.FightingBuff);
        m_DamageOutput += damage;
        m_DamageOutputTimes++;
        target.TakeDamage(damage);
        GameObject text = PoolManager.Instance.BorrowResource(DamageTextFilePath);
        // The number shown is the damage truncated to an int.
        text.GetComponent<NewDamageText>().Init(PoolManager.Instance._resourcePool[DamageTextFilePath], (int)damage, target.transform.position);
    }

    /// <summary>
    /// 受伤记入统计，连击中断
    /// </summary>
    public override void TakeDamage(float _damage)
    {
        // Damage that arrives while dying is ignored and is not counted.
        if (Dying)
        {
            return;
        }
        m_TakeDamage += _damage;
        m_TakeDamageTimes++;
        // Any hit resets the shared combo counter to 0.
        Combo.ComboCounter = 0;
        base.TakeDamage(_damage);
    }

    /// <summary>
    /// 主角死亡进入结算（复活/失败），队友只倒下
    /// </summary>
    public override void Die()
    {
        if (Dying)
        {
            return;
        }
        Dying = true;
        life = 0f;
        firing = false;
        moveDir = 0;
        lifeBar.SetLife(life, lifeMax);
        // Only the scene's main hero triggers GameOver. A partner just stays down with Dying set.
        if (BattleScene.Instance != null && BattleScene.Instance.hero == this)
        {
            BattleScene.Instance.GameOver();
        }
    }

    /// <summary>
    /// 复活：满血站起
    /// </summary>
    public void Resurrection()
    {
        Dying = false;
        // The life bar catches up on the next Update, because Dying is now cleared.
        life = lifeMax;
        gameObject.SetActive(true);
    }
}
