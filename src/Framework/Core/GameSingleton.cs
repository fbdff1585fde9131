/*
 * Lazily finds the scene's T, or creates a GameObject holding one, and marks it to survive scene
 * loads. Unlike SceneSingleton it does not call Initialize; callers such as Boot do that
 * themselves.
 */
using UnityEngine;

namespace Client.Framework.Core
{
	public class GameSingleton<T> : SystemBehaviour where T : SystemBehaviour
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
					DontDestroyOnLoad(instance.gameObject);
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
