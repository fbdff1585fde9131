/*
 * Keeps live actors grouped by a type key, updates them each frame, then removes those that asked
 * to be destroyed. OnUpdate runs every actor first and only afterwards scans for destroy requests,
 * returning each removed actor's GameObject to the scene ObjectPool.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Core;

namespace Client.Framework.Actor
{

	public class ActorPool : SystemBehaviour
	{

		public Dictionary<string, List<Base3DActor>> objectDict = new Dictionary<string, List<Base3DActor>>();

		// ============================================
		// public
		// ============================================
		public void AddActor(Base3DActor actor, string type)
		{

			if (!objectDict.ContainsKey(type)) {
				objectDict[type] = new List<Base3DActor>();
			}
			objectDict[type].Add(actor);
		}

		public void DeleteActor(Base3DActor actor, string type)
		{
			if (!objectDict.ContainsKey(type))
				return;
			if (!objectDict[type].Contains(actor))
				return;

			SceneSingleton<ObjectPool>.Instance.DestroyPool(actor.cachedTransform.gameObject);
			objectDict[type].Remove(actor);
		}

		public void OnUpdate()
		{
			foreach (List<Base3DActor> list in objectDict.Values) {
				foreach (Base3DActor actor in list) {
					actor.OnUpdate();
				}
			}

			// 削除
			foreach (string key in objectDict.Keys) {
				List<Base3DActor> list = objectDict[key];	
				// Walks backwards so that removing index i does not shift the items still to be
				// checked.
				for (int i = list.Count - 1; i >= 0; i--) {
					Base3DActor actor = list[i];	
					if (actor.IsDestory()) {
						DeleteActor(actor, key);
					}
				}
			}
		}

	}

}
