/*
 * Recycles instances of one prefab. Borrow activates a free entry and instantiates a new one when
 * every entry is lent. Return deactivates an object and marks it free again. Entries stay listed
 * for the pool's lifetime, with _borrowedCount tracking the lent ones, and Clear destroys every
 * instance and resets both.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool
{
	public GameObject _prefab;
	
	List<Poolable> _poolables = new List<Poolable>();
	private class Poolable
	{
		public GameObject obj;
		public bool borrowable;
	}
	
	public GameObjectPool(string prefabPath)
	{
		Util.ShowTime ("");
		_prefab = (GameObject) Resources.Load(prefabPath);
		Util.ShowTime (""+prefabPath);
		
		if (_prefab == null)
		{
			Debug.LogError("Can't load prefab at:" + prefabPath);
		}
	}
	
	public GameObjectPool(GameObject prefab)
	{
		_prefab = prefab;
	}
	
	int _borrowedCount;
	public int BorrowedCount
	{
		get { return _borrowedCount; }
	}
	
	private Poolable CreateObject()
	{
		return new Poolable() { obj = GameObject.Instantiate(_prefab) as GameObject, borrowable = true };
	}
	
	public GameObject Borrow()
	{
		Util.ShowTime ("");
		// The list grows only when the lent count reaches its size, which leaves a free entry for
		// the scan: with 3 entries all lent, a fourth is created.
		if (_borrowedCount >= _poolables.Count)
		{
			_poolables.Add(CreateObject());
		}
		
		foreach(Poolable poolable in _poolables)
		{
			if (poolable.borrowable)
			{
				_borrowedCount++;

				if (poolable.obj == null) {
					poolable.obj = GameObject.Instantiate(_prefab) as GameObject;
				}

				poolable.obj.SetActive(true);
				poolable.borrowable = false;
				// Strips Unity's "(Clone)" suffix so the object name matches the prefab's name.
				poolable.obj.name = poolable.obj.name.Replace("(Clone)", string.Empty);
				Util.ShowTime ("Borrow:"+poolable.obj.name);
				return poolable.obj;
			}
		}
		
		return null;
	}
	
	public void Return(GameObject obj)
	{
		foreach(Poolable poolable in _poolables)
		{
			// Entries whose object was destroyed are skipped here; Borrow rebuilds the free ones.
			if (poolable.obj == null) {
				continue;
			}

			if (poolable.obj.Equals(obj))
			{
				// A second Return of the same object is ignored, so the lent count cannot drop
				// twice.
				if (poolable.borrowable)
					return;
				
				poolable.obj.SetActive(false);
				poolable.borrowable = true;
				_borrowedCount--;
				return;
			}
		}
		
		if (obj != null)
		{
			Debug.LogWarning("Returning object does not below the pool:" + obj.name);
		}
	}
	
	public int GetShowingCount()
	{
		return _borrowedCount;
	}
	
	public void Clear()
	{
		foreach(Poolable poolable in _poolables)
		{
			GameObject.Destroy(poolable.obj);
		}
		
		_poolables.Clear();
		_borrowedCount = 0;
	}
}
