/*
 * Base for battle characters, handling health, the dying state, knockback and death. Init must run
 * each time a character is taken from a pool; it resets life and records the positions of the
 * break-apart parts once. Damage that takes life to 0 calls Die. Die broadcasts CHARACTER_DIE with
 * the character and drops loot. Then, after the die effect or at once, it returns the object to
 * its pool or destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 战斗角色（英雄、队友、僵尸、路障）的基类
/// </summary>
public class Character : SceneObject
{
    public int id;
    /// <summary>
    /// 角色类型（4、8 为首领类）
    /// </summary>
    public int type;
    public float life;
    /// <summary>
    /// life is reset to this value on each Init, so subclasses must set it first.
    /// </summary>
    public float lifeMax;
    /// <summary>
    /// Set by Die; it blocks further damage and a second death until the next Init.
    /// </summary>
    public bool Dying;
    public bool Flipped;
    /// <summary>
    /// 死亡碎裂时各部件落地的高度偏移
    /// </summary>
    public float FlyStartPosY = -1.5f;
    public bool ignoreUpdate;
    public Animator animator;
    /// <summary>
    /// 特效挂点
    /// </summary>
    public Transform Pivot;
    /// <summary>
    /// 可移动范围（x 到 x+width 为横向，yMin 到 yMax 为纵向）
    /// </summary>
    public Rect moveRange;
    /// <summary>
    /// 死亡时掉落的东西，null 为不掉落
    /// </summary>
    public List<LootUnit> lootUnits;

    /// <summary>
    /// The pool the object goes back to on death; null means the object is destroyed.
    /// </summary>
    protected GameObjectPool _pool;

    /// <summary>
    /// 每次从池中取出后调用（子类先按行设好 lifeMax），_pool 为回收的池（null 时销毁）
    /// </summary>
    public virtual void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
        Dying = false;
        life = lifeMax;
        DieAnimEffect dieEffect = GetComponent<DieAnimEffect>();
        // InitTransInfos stays set after the first Init, so a pooled character records its part
        // positions only once.
        if (dieEffect != null && dieEffect.AnimSprite.InitTransInfos == null)
        {
            // 碎裂前记下各部件的位置，播完后复原
            dieEffect.Init(this);
            dieEffect.AnimSprite.InitTransformPos();
        }
    }

    public virtual bool IsHero()
    {
        return false;
    }

    public virtual bool IsZombie()
    {
        return false;
    }

    /// <summary>
    /// 受到伤害，血量到 0 时死亡
    /// </summary>
    public virtual void TakeDamage(float _damage)
    {
        // Damage to a dying character is ignored.
        if (Dying)
        {
            return;
        }
        life -= _damage;
        // For example, life 10 with TakeDamage(12) gives -2, and Die then sets life to 0.
        if (life <= 0f)
        {
            Die();
        }
    }

    /// <summary>
    /// 朝远离主角的方向击退 _distance
    /// </summary>
    public void Knockback(float _distance)
    {
        float dir = 1f;
        // A character left of the hero is pushed left (-1). At the hero's x or to its right, or
        // when there is no battle scene or hero, it is pushed right.
        if (BattleScene.Instance != null && BattleScene.Instance.hero != null && transform.position.x < BattleScene.Instance.hero.transform.position.x)
        {
            dir = -1f;
        }
        transform.position = transform.position + new Vector3(dir * _distance, 0f, 0f);
    }

    /// <summary>
    /// 死亡：广播 CHARACTER_DIE，放出掉落，播完碎裂（有 DieAnimEffect 时）后回到池中
    /// </summary>
    public virtual void Die()
    {
        // This guards against a second death, such as from two hits in the same frame.
        if (Dying)
        {
            return;
        }
        Dying = true;
        life = 0f;
        // Listeners run before the loot drops and before the object leaves.
        BroadcastMsg.Instance.Broadcast<Character>(MSG_HUD.CHARACTER_DIE.ToString(), this);
        DropLoot();
        DieAnimEffect dieEffect = GetComponent<DieAnimEffect>();
        if (dieEffect != null)
        {
            // Removal waits for the effect, which calls MyDestroy when it is done.
            dieEffect.Play(MyDestroy);
        }
        else
        {
            MyDestroy();
        }
    }

    void DropLoot()
    {
        if (lootUnits == null)
        {
            return;
        }
        foreach (LootUnit unit in lootUnits)
        {
            // Every copy of this unit's loot uses the pool path from the Loot on the unit's
            // prefab.
            string path = unit.lootObj.GetComponent<Loot>().resourcePath;
            for (int i = 0; i < unit.lootCount; i++)
            {
                GameObject obj = PoolManager.Instance.BorrowResource(path);
                Loot loot = obj.GetComponent<Loot>();
                // Each copy is given its pool so it can return there, and its value and path are
                // set per copy.
                loot.Init(PoolManager.Instance._resourcePool[path]);
                loot.value = unit.lootValue;
                loot.resourcePath = path;
                // Loot is placed under the character's parent at the character's position, not
                // under the character itself.
                obj.transform.parent = transform.parent;
                obj.transform.position = transform.position;
            }
        }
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
