using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of prefab copies kept by name. Every copy carries its pool's name as its GameObject name,
/// so Recycle(name, gameObject) finds the pool. Waiting copies are inactive under this object; Spawn
/// hands out a waiting copy, or a new one when none waits.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
	private class Pool
	{
		public GameObject prefab;
		public List<GameObject> waiting = new List<GameObject>();
		public List<GameObject> spawned = new List<GameObject>();
	}

	private Dictionary<string, Pool> m_pools = new Dictionary<string, Pool>();

	public static void CreatePool(GameObject prefab, int count, string name)
	{
		Pool pool = new Pool();
		pool.prefab = prefab;
		instance.m_pools[name] = pool;
		for (int i = 0; i < count; i++)
		{
			GameObject go = MakeCopy(pool, name);
			go.SetActive(false);
			pool.waiting.Add(go);
		}
	}

	public static GameObject Spawn(string name, Vector3 pos)
	{
		return Spawn(name, pos, null);
	}

	/// <summary>
	/// pos is local to parent, or a world position when parent is null.
	/// </summary>
	public static GameObject Spawn(string name, Vector3 pos, Transform parent)
	{
		Pool pool = instance.m_pools[name];
		GameObject go;
		if (pool.waiting.Count > 0)
		{
			go = pool.waiting[pool.waiting.Count - 1];
			pool.waiting.RemoveAt(pool.waiting.Count - 1);
		}
		else
		{
			go = MakeCopy(pool, name);
		}

		go.transform.parent = parent;
		go.transform.localPosition = pos;
		go.SetActive(true);
		pool.spawned.Add(go);
		return go;
	}

	public static void Recycle(string name, GameObject obj)
	{
		Pool pool = instance.m_pools[name];
		obj.SetActive(false);
		obj.transform.parent = instance.transform;
		pool.spawned.Remove(obj);
		pool.waiting.Add(obj);
	}

	/// <summary>
	/// Sends every spawned copy of the pool back to waiting. A pool never created, such as the ones
	/// low-end devices skip, has nothing to clear.
	/// </summary>
	public static void Clear(string name)
	{
		Pool pool;
		if (instance.m_pools.TryGetValue(name, out pool))
		{
			while (pool.spawned.Count > 0)
			{
				Recycle(name, pool.spawned[0]);
			}
		}
	}

	/// <summary>
	/// True when no copy waits, so the next Spawn would have to make a new one.
	/// </summary>
	public bool IsFull(string name)
	{
		return m_pools[name].waiting.Count == 0;
	}

	private static GameObject MakeCopy(Pool pool, string name)
	{
		GameObject go = Instantiate(pool.prefab, Vector3.zero, Quaternion.identity) as GameObject;
		go.name = name;
		go.transform.parent = instance.transform;
		return go;
	}
}
