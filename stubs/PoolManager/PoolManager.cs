// Stand-in for PathologicalGames' PoolManager: named spawn pools that instantiate prefabs, deactivate despawned instances and reuse them.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool Create(string poolName)
		{
			SpawnPool pool;
			// A name already in use gives back the live pool here, while PoolManager's Create logs
			// an error and returns null.
			if (pools.TryGetValue(poolName, out pool) && pool != null)
			{
				return pool;
			}
			pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
			pool.poolName = poolName;
			pools[poolName] = pool;
			return pool;
		}

		// A pool the scene would hold appears when the code asks for it.
		public SpawnPool this[string poolName]
		{
			// PoolManager's indexer throws KeyNotFoundException for an unknown name instead.
			get { return Create(poolName); }
		}

		internal void Add(SpawnPool pool)
		{
			pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool known;
			if (pools.TryGetValue(pool.poolName, out known) && ReferenceEquals(known, pool))
			{
				pools.Remove(pool.poolName);
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public PrefabPoolsDict prefabPools;

		public SpawnPool()
		{
			prefabPools = new PrefabPoolsDict(this);
		}

		public Transform group
		{
			get { return transform; }
		}

		void Awake()
		{
			if (poolName == "")
			{
				poolName = name.Replace("Pool", "").Replace("(Clone)", "");
			}
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			prefabPool.spawnPool = this;
			prefabPools.Add(prefabPool);
			for (int i = prefabPool.despawned.Count; i < prefabPool.preloadAmount; i++)
			{
				Transform inst = prefabPool.Make();
				inst.gameObject.SetActive(false);
				prefabPool.despawned.Add(inst);
			}
		}

		public Transform Spawn(Transform prefab)
		{
			PrefabPool prefabPool = prefabPools.Find(prefab);
			if (prefabPool == null)
			{
				prefabPool = new PrefabPool(prefab);
				CreatePrefabPool(prefabPool);
			}
			Transform inst = null;
			while (inst == null && prefabPool.despawned.Count > 0)
			{
				inst = prefabPool.despawned[0];
				prefabPool.despawned.RemoveAt(0);
			}
			if (inst == null)
			{
				inst = prefabPool.Make();
			}
			prefabPool.spawned.Add(inst);
			inst.gameObject.SetActive(true);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			PrefabPool prefabPool = prefabPools.Holding(instance);
			// An instance that no prefab pool holds is still deactivated here, with nothing
			// logged; PoolManager logs an error and returns without touching it.
			instance.gameObject.SetActive(false);
			if (prefabPool != null)
			{
				prefabPool.spawned.Remove(instance);
				prefabPool.despawned.Add(instance);
			}
		}
	}

	public class PrefabPoolsDict
	{
		readonly SpawnPool owner;
		readonly List<PrefabPool> list = new List<PrefabPool>();

		internal PrefabPoolsDict(SpawnPool owner)
		{
			this.owner = owner;
		}

		// As the scene's pool would hold it: a prefab pool of that name, with a blank prefab, appears when asked for.
		public PrefabPool this[string prefabName]
		{
			get
			{
				foreach (PrefabPool pool in list)
				{
					if (pool.prefab != null && pool.prefab.name == prefabName)
					{
						return pool;
					}
				}
				GameObject prefab = new GameObject(prefabName);
				prefab.transform.parent = owner.group;
				prefab.SetActive(false);
				PrefabPool made = new PrefabPool(prefab.transform);
				owner.CreatePrefabPool(made);
				return made;
			}
		}

		internal void Add(PrefabPool pool)
		{
			if (!list.Contains(pool))
			{
				list.Add(pool);
			}
		}

		internal PrefabPool Find(Transform prefab)
		{
			foreach (PrefabPool pool in list)
			{
				if (pool.prefab == prefab)
				{
					return pool;
				}
			}
			return null;
		}

		internal PrefabPool Holding(Transform instance)
		{
			foreach (PrefabPool pool in list)
			{
				if (pool.spawned.Contains(instance) || pool.despawned.Contains(instance))
				{
					return pool;
				}
			}
			return null;
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		internal SpawnPool spawnPool;
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();
		int made;

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}

		// A new instance under the pool's group, named as PoolManager names them (prefab name and a number).
		internal Transform Make()
		{
			GameObject copy = Object.Instantiate(prefab.gameObject);
			Transform inst = copy.transform;
			made++;
			inst.name = prefab.name + made.ToString("000");
			inst.parent = spawnPool.group;
			return inst;
		}
	}
}
