/*
 * Spawns level objects from one LevelSpawnerData record. Start resolves the prefab path and, when
 * Capacity is positive, builds a private pool; Update decides when to spawn; Spawn places and sets
 * up each object. In normal play Update waits for the hero's stage, an activation point the hero
 * must reach, a start delay and a random interval, and holds back at Capacity live objects; after
 * Count spawns the component destroys itself. With checkData set those gates are skipped, Spawn
 * runs every frame and zombies are grouped under per-stage parents. Each spawned object gets an
 * Init call with the pool it came from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSpawner : MonoBehaviour
{
	public Transform parent;
	public LevelSpawnerData data;

	/// <summary>
	/// Set once the hero reaches the activation point and stays true for the life of the component.
	/// </summary>
	private bool _activated = false;
	/// <summary>
	/// Successful spawns so far, compared against data.Count; only counted when Count is positive.
	/// </summary>
	private int _counter = 0;
	/// <summary>
	/// Seconds left before the next spawn attempt; rerolled after each attempt that gets past the
	/// capacity check.
	/// </summary>
	private float _interval = 0f;
	/// <summary>
	/// Created in Start only when data.Capacity is above zero; otherwise objects come from
	/// PoolManager's shared pool keyed by PrefabPath.
	/// </summary>
	private GameObjectPool _pool;

	/// <summary>
	/// BattleScene PlayTime at activation; data.StartTime is measured from this value, not from
	/// level start.
	/// </summary>
	private float StartTime;

    /// <summary>
    /// When set, Update skips every gameplay gate and Spawn uses fixed coordinates and groups
    /// zombies under per-stage parents.
    /// </summary>
    public bool checkData = false;
	public void Start()
	{
        // A nonzero ZombieId overrides any PrefabPath in the data with the one from the zombie
        // table, so the pool below is built from that path.
        if (data.ZombieId != 0)
        {
            data.PrefabPath = DataManager.Zombies.GetObject(data.ZombieId).PrefabPath;
        }
        // Capacity of zero or less means no private pool; Spawn then borrows from PoolManager and
        // Update applies no live-object cap.
        if (data.Capacity > 0)
		{
            if (string.IsNullOrEmpty(data.PrefabPath))
            {
                Debug.LogError("LevelSpawners error at:" + data.ToString());
            }
			_pool = new GameObjectPool(data.PrefabPath);			
		}
		StartTime = 0f;
	}

    public void Update()
    {
        // Spawns once per frame with no stage, position or timing checks; when Count is reached
        // the component is only disabled, not destroyed as on the normal path.
        if (checkData)
        {
            if (Spawn())
            {
                if (data.Count > 0)
                {
                    _counter++;
                    if (_counter >= data.Count)
                    {
                        this.enabled = false;
                    }
                }
            }
            return;
        }

        // A spawner waits until the hero's current stage reaches its StageLevel, and stops once
        // the battle is complete.
        if (data.StageLevel > BattleScene.Instance.currHeroStage) return;

        if (BattleScene.Instance.isComplete) return;

        // Past stage 0, spawning also waits for the stage's spawn delay to time out.
        if (!BattleScene.Instance.quest.objectives_stage.spawnDelayTimeOut && BattleScene.Instance.currHeroStage > 0)
        {
            return;
        }

        if (!_activated)
        {
            // StartY of zero means a one-dimensional trigger: activation once hero x reaches
            // StartX. Otherwise the hero must stand within 0.4 on x and 0.3 on y of (StartX,
            // StartY); for StartX 10 and StartY 2 that accepts x 9.6 to 10.4 and y 1.7 to 2.3.
            if (data.StartY == 0f)
            {
                if (BattleScene.Instance.hero.transform.position.x < data.StartX) return;
            }
            else
            {
                if (Mathf.Abs(BattleScene.Instance.hero.transform.position.y - data.StartY) > 0.3f || Mathf.Abs(BattleScene.Instance.hero.transform.position.x - data.StartX) > 0.4f) return;
            }
			StartTime = BattleScene.Instance.PlayTime;
            _activated = true;
        }

		// The start delay counts from activation: activation at PlayTime 12 with StartTime 3 first
		// allows a spawn at PlayTime 15.
		if(BattleScene.Instance.PlayTime - StartTime < data.StartTime) return;
        // The interval ticks down by frame time only on frames that reach this point, so it pauses
        // while an earlier gate returns.
        if (_interval > 0f)
        {
            _interval -= Time.deltaTime;
            return;
        }
        // At the cap this returns before the interval is rerolled, so a spawn is tried again on
        // the first frame BorrowedCount drops below Capacity.
        if (data.Capacity > 0 && _pool.BorrowedCount >= data.Capacity) return;
        if (Spawn())
        {
            // A Count of zero or less means unlimited spawns.
            if (data.Count > 0)
            {
                _counter++;
                if (_counter >= data.Count)
                {
                    this.enabled = false;
					// Destroy takes effect after the current frame, so the interval line below
					// still runs on this component.
					Destroy(this);
                }
            }
        }
        // Rerolled after every attempt, a failed Spawn included; Random.Range with floats picks a
        // value between MinInterval and MaxInterval, so 2 and 5 give a wait of 2 to 5 seconds.
        _interval = UnityEngine.Random.Range(data.MinInterval, data.MaxInterval);
    }

    /// <summary>
    /// Returns true when an object was placed and set up, false when nothing was spawned; the
    /// loot-only branch also removes this spawner.
    /// </summary>
    public bool Spawn()
    {
        Vector2 spawnPos = Vector2.zero;
        // Fixed placement: a nonzero SpawnX uses SpawnX and SpawnY as given, otherwise the
        // activation point plus the Distance offsets, with no clamping to the hero's range.
        if (checkData)
        {
            if (data.SpawnX != 0f)
            {
                spawnPos.x = data.SpawnX;
                spawnPos.y = data.SpawnY;
            }
            else
            {
                spawnPos.x = data.StartX + data.DistanceX;
                spawnPos.y = data.StartY + data.DistanceY;
            }
        }
        else
        {
            // x follows the same SpawnX-or-offset rule as checkData mode, but y is kept inside the
            // hero's moveRange: random within it when neither SpawnY nor DistanceY is set,
            // otherwise hero y plus DistanceY, or SpawnY, clamped 0.01 inside each edge. With yMin
            // -2, yMax 1, hero y 0.5 and DistanceY 1, the target 1.5 becomes 0.99.
            Character hero = BattleScene.Instance.hero;
            // x
            if (data.SpawnX != 0f)
            {
                spawnPos.x = data.SpawnX;
            }
            else
            {
                spawnPos.x = data.StartX + data.DistanceX;
            }
            // y
            if (data.SpawnY == 0f)
            {
                if (data.DistanceY == 0f)
                {
                    spawnPos.y = UnityEngine.Random.Range(hero.moveRange.yMin, hero.moveRange.yMax);
                }
                else
                {
                    float targetY = hero.transform.position.y + data.DistanceY;
                    spawnPos.y = Mathf.Clamp(targetY, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
                }
            }
            else
            {
                spawnPos.y = Mathf.Clamp(data.SpawnY, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
            }
        }

		GameObject newObj = null;
		// No PrefabPath means a one-shot loot drop: one Loot is borrowed for LootPrefabPath and
		// given LootValue, then this spawner is disabled and destroyed and false is returned, so
		// Update does not count it.
		if (string.IsNullOrEmpty(data.PrefabPath))
		{
			if(!string.IsNullOrEmpty(data.LootPrefabPath))
			{
				newObj = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
				Loot lootComponent = newObj.GetComponent<Loot>();
				lootComponent.Init(PoolManager.Instance._resourcePool[data.LootPrefabPath]);                
                lootComponent.value = data.LootValue;
                lootComponent.resourcePath = data.LootPrefabPath;
				newObj.transform.position = spawnPos;
                if (parent != null)
                {
                    newObj.transform.parent = parent;
                }
			}
			else
			{
               Debug.LogError("LevelSpawners error at:" + data.ToString()); 
			}
			this.enabled = false;
			Destroy(this);
			return false;
		}
		else  if (data.Capacity > 0)
		{
			// Objects come from the private pool when Capacity is set, otherwise from PoolManager
			// by PrefabPath; the matching pool is passed to Init further down.
			newObj = _pool.Borrow();
		}
		else
		{
			newObj = PoolManager.Instance.BorrowResource(data.PrefabPath);
		}
		// A missing object returns false; Update still rerolls the interval, so the next try waits
		// a full interval.
		if (newObj == null)
		{
	        Debug.LogError("Can't load prefab at:" + data.PrefabPath);
			return false;
		}
		// Parent is assigned before position, so the world-space position set next is the one the
		// object keeps.
		if (parent != null)
		{
            newObj.transform.parent = parent;
		}
		newObj.transform.position = spawnPos;
        if (checkData)
        {
            // In checkData mode the object's current local scale is recorded as its default scale.
            SceneObject scenObj = newObj.GetComponent<SceneObject>();
            if (scenObj != null)
            {
                scenObj.defaultlocalScale = scenObj.transform.localScale;
            }
        }

        // Components are checked in the order Character, Loot, Trap, Portal, DirectionArror and
        // the first one found is set up; an object with none of them still counts as a spawn.
        Character character = newObj.GetComponent<Character>();
        if (character != null)
        {
            if (data.ZombieId != 0)
            {
                if (character is Zombie)
                {
                    (character as Zombie).id = data.ZombieId;
                    // AttackMode is matched by exact, case-sensitive string; empty leaves the
                    // zombie's attack mode unchanged and an unknown name only logs.
                    if (string.IsNullOrEmpty(data.AttackMode))
                    {
                    }
                    else if (data.AttackMode.Equals("Static"))
                    {
                        (character as Zombie).attackMode = ZombieAttackMode.Static;
                    }
                    else if (data.AttackMode.Equals("Attacking"))
                    {
                        (character as Zombie).attackMode = ZombieAttackMode.Attacking;
                    }
                    else if (data.AttackMode.Equals("Free"))
                    {
                        (character as Zombie).attackMode = ZombieAttackMode.Free;
                    }
                    else if (data.AttackMode.Equals("Passive"))
                    {
                        (character as Zombie).attackMode = ZombieAttackMode.Passive;
                    }
                    else if (data.AttackMode.Equals("Guard"))
                    {
                        (character as Zombie).attackMode = ZombieAttackMode.Guard;
                    }
                    else
                    {
                        Debug.LogError("Can't find ZombieAttackMode:" + data.AttackMode);
                    }
                    // In checkData mode zombies get ignoreUpdate set and go under a child of
                    // parent named after StageLevel, created on first use; parent must be set here
                    // because Find is called on it.
                    if (checkData)
                    {
                        character.ignoreUpdate = true;
                        Transform parentTrans = parent.Find(data.StageLevel.ToString());
                        if (parentTrans == null)
                        {
                            parentTrans = new GameObject().transform;
                            parentTrans.name = data.StageLevel.ToString();
                            parentTrans.parent = parent;
                        }
                        character.transform.parent = parentTrans;
                    }
                    else
                    {
                        character.ignoreUpdate = false;
                    }
                }
                else if (character is Roadblock)
                {
                    (character as Roadblock).id = data.ZombieId;
                }
            }
            // A positive LootCount with negative LootValue rolls random loot; a positive LootCount
            // otherwise gives one fixed unit; zero count and value on a zombie gives the default
            // zombie loot; anything else clears lootUnits.
            if (data.LootCount > 0)
            {
                if (data.LootValue < 0)
                {
                    // A Loot_Random is borrowed only to roll finalLoot; each rolled unit is copied
                    // with a prefab loaded from Prefab/Loot/ by object name, and the roller is
                    // released with MyDestroy afterwards.
                    GameObject randomLootObj = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
                    Loot_Random randomLoot = randomLootObj.GetComponent<Loot_Random>();
                    randomLoot.Init(null);
                    character.lootUnits = new List<LootUnit>();
                    foreach (LootUnit lu in randomLoot.finalLoot)
                    {
                        string path = "Prefab/Loot/" + lu.lootObj.name;
                        GameObject lootObj = PoolManager.Instance.InitResource(path)._prefab;

                        int value = lu.lootValue;
                        int count = lu.lootCount;
                        LootUnit newLootUnit = new LootUnit { lootObj = lootObj, lootValue = value, lootCount = count };
                        character.lootUnits.Add(newLootUnit);

                        Loot lootComponent = lootObj.GetComponent<Loot>();
                        // resourcePath is written on the prefab held by the resource pool, not on
                        // a spawned instance.
                        lootComponent.resourcePath = path;
                    }
                    randomLoot.MyDestroy();
                }
                else
                {
                    GameObject lootObj = PoolManager.Instance.InitResource(data.LootPrefabPath)._prefab;
                    int lootValue = data.LootValue;
                    int lootCount = data.LootCount;
                    LootUnit lootU = new LootUnit { lootObj = lootObj, lootValue = lootValue, lootCount = lootCount };
                    character.lootUnits = new List<LootUnit>();
                    character.lootUnits.Add(lootU);
                    Loot lootComponent = lootObj.GetComponent<Loot>();
                    lootComponent.resourcePath = data.LootPrefabPath;
                }
            }
            else if (data.LootCount == 0 && character is Zombie && data.LootValue == 0)
            {
                // Writes the zombie default path back into data, so later spawns from this spawner
                // also carry it.
                data.LootPrefabPath = Zombie.lootPrefabPath;
                GameObject lootObj = PoolManager.Instance.InitResource(data.LootPrefabPath)._prefab;
                int lootValue = data.LootValue;
                int lootCount = data.LootCount;
                LootUnit lootU = new LootUnit { lootObj = lootObj, lootValue = lootValue, lootCount = lootCount };
                character.lootUnits = new List<LootUnit>();
                character.lootUnits.Add(lootU);
                //default
                Loot lootComponent = lootObj.GetComponent<Loot>();
                lootComponent.resourcePath = data.LootPrefabPath;
            }
            else
            {
                // Replaces any loot list already on the character with null.
                character.lootUnits = null;
            }

            // Init receives the pool the object was borrowed from.
            if (data.Capacity > 0)
            {
                character.Init(_pool);
            }
            else
            {
                character.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
            }
            return true;
        }
        Loot loot = newObj.GetComponent<Loot>();
        if (loot != null)
        {
            if (data.Capacity > 0)
            {
                loot.Init(_pool);
            }
            else
            {
                loot.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
            }
            return true;
        }
        Trap trap = newObj.GetComponent<Trap>();
        if (trap != null)
        {
            // ZombieId also serves as the id for traps, portals and direction arrows.
            trap.id = data.ZombieId;
            if (data.Capacity > 0)
            {
                trap.Init(_pool);
            }
            else
            {
                trap.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
            }
            return true;
        }
        Portal portal = newObj.GetComponent<Portal>();
        if (portal != null)
        {
            portal.id = data.ZombieId;
            portal.Init(data.Capacity > 0 ? _pool : PoolManager.Instance._resourcePool[data.PrefabPath]);
            return true;
        }
        DirectionArror da = newObj.GetComponent<DirectionArror>();
        if (da != null)
        {
            da.id = data.ZombieId;
            if (data.Capacity > 0)
            {
                da.Init(_pool);
            }
            else
            {
                da.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
            }
            return true;
        }
        return true;
    }
}
