/*
 * Lazily created singleton that keeps one GameObjectPool per prefab path in a dictionary. Borrow
 * and return both go through InitResource, so the first use of any path creates its pool and later
 * calls reuse it. An object lands in the right pool only when it is returned under the same path
 * it was borrowed from. The path constants name the prefabs handled through it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源池：每个 Prefab 路径一个 GameObjectPool，借出与归还。
/// </summary>
public class PoolManager
{
    private static PoolManager m_pIns = null;
    public static PoolManager Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new PoolManager();
            }
            return m_pIns;
        }
    }

    #region 资源路径
    public const string AchievementItemFilePath = "Prefab/UI/AchievementItem";
    public const string AchievementItemDailyFilePath = "Prefab/UI/AchievementItemDaily";
    public const string ActivityScrollViewFilePath = "Prefab/UI/ActivityScrollView";
    public const string Activity2ScrollViewFilePath = "Prefab/UI/Activity2ScrollView";
    public const string BigWheelItemFilePath = "Prefab/UI/BigWheelItem";
    public const string BigWheelItemCountFilePath = "Prefab/UI/BigWheelItemCount";
    public const string GloryItemFilePath = "Prefab/UI/GloryItem";
    public const string IconSmallUIFilePath = "Prefab/UI/IconSmallUI";
    public const string Gift_FngerFilePath = "Prefab/UI/Gift_Fnger";
    public const string JianTouFilePath = "Prefab/UI/JianTou";
    /// <summary>
    /// 地图上的关卡点，后接 "_" + 关卡的 QuestObjectiveType
    /// </summary>
    public const string Map_TargetEffectFilePath = "Prefab/UI/Map_TargetEffect";
    public const string CompleteAircraftFilePath = "Prefab/Effect/CompleteAircraft";
    public const string WinLightFilePath = "Prefab/Effect/WinLight";
    public const string ResurrectionFighterFilePath = "Prefab/Effect/ResurrectionFighter";
    public const string ResurrectionBaozhaFilePath = "Prefab/Effect/ResurrectionBaozha";
    #endregion

    /// <summary>
    /// 路径 → 池
    /// </summary>
    public Dictionary<string, GameObjectPool> _resourcePool = new Dictionary<string, GameObjectPool>();

    /// <summary>
    /// 取路径的池，没有就建
    /// </summary>
    public GameObjectPool InitResource(string _path)
    {
        GameObjectPool pool;
        // Pools are keyed by the exact string, so two different spellings of one prefab path get
        // separate pools.
        if (!_resourcePool.TryGetValue(_path, out pool))
        {
            pool = new GameObjectPool(_path);
            _resourcePool[_path] = pool;
        }
        return pool;
    }

    /// <summary>
    /// Example: two BorrowResource(WinLightFilePath) calls reuse the single pool made on the first
    /// call.
    /// </summary>
    public GameObject BorrowResource(string _path)
    {
        return InitResource(_path).Borrow();
    }

    /// <summary>
    /// A return under a path with no pool yet first creates that pool and then hands the object to
    /// it.
    /// </summary>
    public void ReturnResource(string _path, GameObject _obj)
    {
        InitResource(_path).Return(_obj);
    }
}
