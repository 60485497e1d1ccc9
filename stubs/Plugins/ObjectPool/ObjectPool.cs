// Stand-in for the object-pooling plug-in the game uses: prefabs get a pool, Spawn hands out an
// active copy (a recycled one when the pool has one), Recycle puts a copy back, inactive.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> spawnedFrom = new Dictionary<GameObject, GameObject>();

	public static void CreatePool<T>(this T prefab, int initialPoolSize) where T : Component
	{
		prefab.gameObject.CreatePool(initialPoolSize);
	}

	public static void CreatePool(this GameObject prefab, int initialPoolSize)
	{
		// Only the stack's starting capacity is set from initialPoolSize and no copies are made
		// ahead, so the first Spawn calls all instantiate; the widely used ObjectPool plug-in with
		// these CreatePool, Spawn and Recycle extensions instantiates that many inactive copies at
		// once.
		if (prefab != null && !pools.ContainsKey(prefab))
			pools[prefab] = new Stack<GameObject>(initialPoolSize);
	}

	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		return prefab.gameObject.Spawn(position, rotation).GetComponent<T>();
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
	{
		return prefab.Spawn(position, prefab.transform.rotation);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		return prefab.Spawn(position, prefab.transform.rotation);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
	{
		Stack<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
			return Object.Instantiate(prefab, position, rotation);
		GameObject obj = null;
		while (pool.Count > 0 && obj == null)
			obj = pool.Pop();
		if (obj == null)
		{
			obj = Object.Instantiate(prefab, position, rotation);
			spawnedFrom[obj] = prefab;
			return obj;
		}
		obj.transform.SetParent(null);
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive(true);
		return obj;
	}

	public static void Recycle<T>(this T obj) where T : Component
	{
		obj.gameObject.Recycle();
	}

	public static void Recycle(this GameObject obj)
	{
		GameObject prefab;
		if (obj == null)
			return;
		if (!spawnedFrom.TryGetValue(obj, out prefab))
		{
			Object.Destroy(obj);
			return;
		}
		obj.SetActive(false);
		pools[prefab].Push(obj);
	}
}
