/*
 * Finds or creates a T the first time Instance is read and calls its Initialize once. Without
 * DontDestroyOnLoad the object belongs to the current scene; once it is destroyed with that scene,
 * the next read finds or creates another.
 */
using UnityEngine;

namespace Client.Framework.Core
{
	public class SceneSingleton<T> : SystemBehaviour where T : SystemBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null) {
					Debug.Log("create SingletonBehaviour<" + typeof( T ) + ">");
					instance = (T)FindObjectOfType( typeof( T ) );
					if (instance == null) {
						Debug.Log(typeof( T ) + "is nothing");
						GameObject obj = new GameObject (typeof(T).Name);
						instance = obj.AddComponent<T>();
					}
					instance.Initialize();
				}
				return instance;
			}
		}

		public override void Initialize()
		{
			Debug.Log(name + " is Initialized");
		}

	}

}
