/*
 * Reuses GameObjects per prefab, keyed by the prefab's instance ID. Creating returns the first
 * inactive copy for that prefab, reactivated where it was left, or instantiates a new one under
 * the pool. DestroyPool only deactivates and reparents, which is what makes an object reusable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Client.Framework.Resource;

namespace Client.Framework.Core
{
	public class ObjectPool : SceneSingleton<ObjectPool>
	{

		Dictionary<int, List<GameObject>> pooledGameObjects = new Dictionary<int, List<GameObject>>();

		public GameObject CreateGameObject(string prefabName)
		{
			GameObject prefab = GameSingleton<ResourceManager>.Instance.Get<GameObject>(prefabName);
			// The name overload needs the prefab to be loaded in ResourceManager already.
			Debug.Assert(prefab, string.Format("[{0}]がResourceManagerにロードされていません", prefabName));
			return CreateGameObject(prefab);
		}

		public T CreateGameObject<T>(string prefabName)
		{
			return CreateGameObject(prefabName).GetComponent<T>();
		}

		public T CreateGameObject<T>(GameObject prefab)
		{
			return CreateGameObject(prefab).GetComponent<T>();
		}

		public GameObject CreateGameObject(GameObject prefab)
		{
			int objectId = prefab.GetInstanceID();
			if (!pooledGameObjects.ContainsKey(objectId)) {
				pooledGameObjects.Add(objectId, new List<GameObject>());
			}
			List<GameObject> objects = pooledGameObjects[objectId];
			GameObject go = null;
			for (int i = 0; i < objects.Count; ++i) {
				go = objects[i];
				// A reused object keeps its last position and state, so callers set whatever they
				// need.
				if (!go.activeSelf) {
					go.SetActive(true);
					return go;
				}
			}

			go = (GameObject)GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = transform;
			objects.Add(go);

			return go;
		}

		public void DestroyPool(GameObject go)
		{
			go.SetActive(false);
			go.transform.SetParent(cachedTransform);
		}

		public bool IsContain(GameObject obj)
		{
			// Checks every prefab list, so it reports whether this pool ever created the object.
			foreach (List<GameObject> list in pooledGameObjects.Values) {
				if (list.Contains(obj)) {
					return true;
				}
			}
			return false;
		}
	}

}
