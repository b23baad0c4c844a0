using System;
using UnityEngine;

/// <summary>
/// 英雄（主角 Type 100、队友 Type 200），也用作界面上的英雄预览（ignoreUpdate）。
/// 战斗中的移动、射击、技能不在这里。
/// </summary>
public class Hero : Character
{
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

    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);
        heroData = DataManager.GetBaseHeroData(id);
        if (BattleScene.Instance != null && BattleScene.Instance.levelData != null)
        {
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
    /// 换到 weaponIndex 指向的武器；武器模型不绘制，完成后调用 _callback
    /// </summary>
    public void UpdateWeapon(Action _callback)
    {
        if (_callback != null)
        {
            _callback();
        }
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
        life = lifeMax;
        gameObject.SetActive(true);
    }
}
