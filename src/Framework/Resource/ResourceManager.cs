/*
 * Loads Unity Resources assets over several frames and caches them by path, so callers can fetch
 * them synchronously later. Each load call starts a coroutine that adds its batch size to progress
 * at once and subtracts one per path, handling one path per frame. IsLoading therefore stays true
 * until every started batch finishes, and ResourcesLoaded polls it before running its callback.
 * Get, GetAll and the sprite lookups only read the cache, so they belong after loading. A path
 * whose load returns a null or empty result is still cached and is not loaded again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Framework.Core;

namespace Client.Framework.Resource
{
		public class ResourceManager : GameSingleton<ResourceManager>
		{

				private const bool _output = true;

				/// <summary>
				/// Number of paths still pending across all running load coroutines. Above zero
				/// means loading.
				/// </summary>
				[SerializeField]
				public int progress {
						get;
						protected set;
				}

				/// <summary>
				/// Holds a single asset for paths loaded by Loads and a Sprite array for paths
				/// loaded by LoadAlls, so the getter must match how the path was loaded.
				/// </summary>
				[SerializeField]
				Dictionary<string, System.Object> cache = new Dictionary<string, System.Object> ();

				public void ResourcesLoaded (System.Action func)
				{
						StartCoroutine (_resourcesLoaded (func));
				}

				public bool IsLoading ()
				{
						return 0 < progress ? true : false;
				}

				public void LoadPrefabs (params string[] file_paths)
				{
						Loads<GameObject> (file_paths);
				}

				public void LoadSpriteSheets (params string[] file_paths)
				{					
						LoadAlls<Sprite> (file_paths);
				}

				public void LoadAudioClips (params string[] file_paths)
				{
						Loads<AudioClip> (file_paths);
				}

				public void LoadTextAssets (params string[] file_paths)
				{
						Loads<TextAsset> (file_paths);
				}

				public void Loads <T>(params string[] file_paths) where T : UnityEngine.Object
				{
						StartCoroutine (_loads <T>(file_paths));
				}

				/// <summary>
				/// Whatever T is, the coroutine loads and caches Sprite arrays.
				/// </summary>
				public void LoadAlls<T>(string[] file_paths) where T :UnityEngine.Object
				{
						StartCoroutine (_loadAlls <T>(file_paths));

				}

				public bool IsGet (string file_path)
				{
						return cache.ContainsKey (file_path);
				}

				public T Get <T>(string file_path) where T : UnityEngine.Object
				{
						// For an unknown path it reports an assertion failure and returns null.
						if (!IsGet (file_path)) {
								Debug.Assert (false, string.Format ("[{0}] is no loaded.", file_path));					
								return null;
						}
						// The cast throws InvalidCastException if the path was cached as another
						// type, for example a sprite sheet's array.
						return (T)cache [file_path];
				}

				public T[] GetAll <T>(string file_path) where T : UnityEngine.Object
				{
						if (!IsGet (file_path)) {
								Debug.Assert (false, string.Format ("[{0}] is no loaded.", file_path));
								return null;
						}
						return (T[])cache [file_path];
				}

				public bool IsGetSprite (string file_path, string sprite_name)
				{
						if (!IsGet (file_path)) {
								return false;
						}
						Sprite[] sprites = GetAll<Sprite> (file_path);
						// Array.Find returns null when no sprite has the name.
						if (Array.Find<Sprite> (sprites, sprite => sprite.name.Equals (sprite_name)) == null) {
								return false;
						}
						return true;
				}

				public Sprite GetSprite (string file_path, string sprite_name)
				{
						Sprite[] sprites = GetAll <Sprite>(file_path);
						if (sprites == null) {
								Debug.Assert (!(sprites == null), "SpriteSheet [" + file_path + "] Not Found");
								return null;
						}
						return Array.Find<Sprite> (sprites, sprite => sprite.name.Equals (sprite_name));
				}

				IEnumerator _resourcesLoaded (Action func)
				{
						while (true) {
								if (!IsLoading ()) {
										break;
								}
								// Resumes next frame. If nothing is loading, func already runs
								// inside the StartCoroutine call.
								yield return 0;
						}
						func ();
				}

				IEnumerator _loads<T>(string[] file_paths) where T : UnityEngine.Object
				{
						// Added up front so IsLoading is true before the first path is done. For
						// example, three paths raise progress by 3, and it then drops by one per
						// path.
						this.progress += file_paths.Length;

						foreach (string file_path in file_paths) {
								if (!cache.ContainsKey (file_path)) {
										T resource = UnityEngine.Resources.Load <T>(file_path);
										cache.Add (file_path, resource);
										_log (file_path, resource != null);
								}
								// Paths that are already cached still decrement, which keeps the
								// count balanced.
								this.progress--;
								yield return 0;
						}
				}

				IEnumerator _loadAlls<T>(string[] file_paths) where T :UnityEngine.Object
				{
						this.progress += file_paths.Length;
						foreach (string file_path in file_paths) {
								if (!cache.ContainsKey (file_path)) {
										Sprite[] sprites = UnityEngine.Resources.LoadAll<Sprite> (file_path);
										cache.Add (file_path, sprites);
										_log (file_path, sprites != null && sprites.Length > 0);
								}
								this.progress--;
								yield return 0;
						}
				}

				private void _log (string path, bool result)
				{
						if (result) {
								Debug.Log ("[" + path + "] is loaded");
						} else {
								Debug.Log ("[" + path + "] is FAILED");
						}
				}
		}
}
