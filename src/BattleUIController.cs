using UnityEngine;

/// <summary>
/// 战斗界面：头像、等级、血条、技能按钮、街道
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
        m_pIns = this;
    }
}
