// Stand-in for the PoolManager plug-in (namespace PathologicalGames): spawn pools that instantiate their
// prefabs (loaded by name with Resources.Load) under the pool object, hide despawned instances
// (SetActive(false)) and spawn those again first. A pool that the scene does not hold is made on first
// use, as an object of that name, like any missing scene object.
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
		internal Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool) || pool == null)
					pool = new GameObject(poolName).AddComponent<SpawnPool>();
				return pool;
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		List<Transform> spawned = new List<Transform>();

		void Awake()
		{
			PoolManager.Pools.pools[name] = this;
		}

		void OnDestroy()
		{
			SpawnPool pool;
			if (PoolManager.Pools.pools.TryGetValue(name, out pool) && pool == this)
				PoolManager.Pools.pools.Remove(name);
		}

		public Transform Spawn(string prefabName)
		{
			foreach (Transform t in spawned)
			{
				if (t != null && t.name == prefabName && !t.gameObject.activeSelf)
				{
					t.gameObject.SetActive(true);
					return t;
				}
			}
			GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefabName));
			go.name = prefabName;
			go.transform.parent = transform;
			go.SetActive(true);
			spawned.Add(go.transform);
			return go.transform;
		}

		public void DespawnAll()
		{
			foreach (Transform t in spawned)
				if (t != null)
					t.gameObject.SetActive(false);
		}
	}
}
