/*
 * Holds references to the battle UI parts and turns the forward, back and fire buttons into
 * movement and firing flags on the hero from BattleScene. Each button toggles, so a second press
 * of the same button stops the action.
 */
using UnityEngine;

/// <summary>
/// 战斗界面：头像、等级、血条、技能按钮、街道；前进、后退、开火按钮（再按一次停下）
/// </summary>
public class BattleUIController : MonoBehaviour
{
    private static BattleUIController m_pIns = null;
    public static BattleUIController Instance
    {
        get { return m_pIns; }
    }

    public Camera uiCamera;
    public Transform avatar;
    public UILabel level;
    public LifeBar lifeBar;
    public LifeBar partnerLifeBar;
    public LifeBar partner2LifeBar;
    public GameObject partnerLifeBar_empty;
    public GameObject partner2LifeBar_empty;
    public GameObject DaZhao_RollButton;
    public GameObject daoButton;
    public GameObject streetRoot;
    public WeaponJiaBei weaponjiaBei;

    void Awake()
    {
        // The last instance to wake becomes Instance, and it is not cleared.
        m_pIns = this;
    }

    public void OnForward()
    {
        Walk(1);
    }

    public void OnBack()
    {
        Walk(-1);
    }

    void Walk(int _dir)
    {
        Hero hero = BattleScene.Instance.GetHero();
        // Pressing the same direction again stops the hero: moveDir 1 with OnForward gives 0,
        // while moveDir 1 with OnBack switches straight to -1.
        hero.moveDir = hero.moveDir == _dir ? 0 : _dir;
    }

    public void OnFire()
    {
        Hero hero = BattleScene.Instance.GetHero();
        hero.firing = !hero.firing;
    }
}
