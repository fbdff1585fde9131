// Stand-in for UnityEngine's Resources and PlayerPrefs (the Unity engine is not available here). Resources hands
// out what the host registered, then files under <Assets>/Resources; PlayerPrefs keeps its values in
// persistentDataPath/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, List<Object>> registered = new Dictionary<string, List<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>Registers an asset under a Resources path (several assets may share one, e.g. a sprite sheet's sprites).
		/// A GameObject becomes a prefab asset: out of the scene, not updated, kept across scene loads.</summary>
		public static void Register(string path, Object asset)
		{
			var go = asset as GameObject;
			if (go != null) {
				go.transform.SetParentRaw(null);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
					t.gameObject.isPrefab = true;
					Engine.objects.Remove(t.gameObject);
				}
			}
			if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
			List<Object> list;
			if (!registered.TryGetValue(path, out list)) registered[path] = list = new List<Object>();
			list.Add(asset);
		}

		internal static void Clear() { registered.Clear(); loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			List<Object> list;
			if (registered.TryGetValue(path, out list)) {
				Object hit = list.FirstOrDefault(o => o && type.IsInstanceOfType(o));
				if (hit != null) return hit;
			}
			string dir = Root();
			if (dir == null) return null;
			string folder = Path.Combine(dir, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(folder)) return null;
			foreach (string file in Files(folder, Path.GetFileName(path))) {
				Object o = FromFile(file, type);
				if (o != null) return o;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		static IEnumerable<string> Files(string folder, string name)
		{
			return Directory.GetFiles(folder, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f, StringComparer.Ordinal);
		}

		// Everything of the type at the path (what was registered there, else the file) or in the folder of that name.
		public static Object[] LoadAll(string path, Type type)
		{
			var found = new List<Object>();
			string prefix = path.TrimEnd('/');
			bool exact = false;
			foreach (KeyValuePair<string, List<Object>> e in registered) {
				if (prefix != "" && e.Key != prefix && !e.Key.StartsWith(prefix + "/")) continue;
				int before = found.Count;
				found.AddRange(e.Value.Where(o => o && type.IsInstanceOfType(o)));
				exact |= e.Key == prefix && found.Count > before;
			}
			string dir = Root();
			if (dir == null) return found.ToArray();
			var files = new List<string>();
			string full = Path.Combine(dir, prefix);
			if (Directory.Exists(full)) files.AddRange(Directory.GetFiles(full, "*", SearchOption.AllDirectories));
			string folder = Path.GetDirectoryName(full);
			if (!exact && Directory.Exists(folder)) files.AddRange(Files(folder, Path.GetFileName(full)));
			foreach (string file in files.OrderBy(f => f, StringComparer.Ordinal)) {
				Object o = FromFile(file, type);
				if (o != null) found.Add(o);
			}
			return found.ToArray();
		}


		// .json/.txt/.bytes/.csv/.xml: TextAsset; .wav/.ogg/.mp3: AudioClip; .png/.jpg: Texture2D, or a Sprite of the
		// whole image when a Sprite is asked for. Each file gives the same object every time.
		static Object FromFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
			bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
			Type kind = ext == ".json" || ext == ".txt" || ext == ".bytes" || ext == ".csv" || ext == ".xml" ? typeof(TextAsset)
				: ext == ".wav" || ext == ".ogg" || ext == ".mp3" ? typeof(AudioClip)
				: image ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D)) : null;
			if (kind == null || !type.IsAssignableFrom(kind)) return null;
			string key = file + "|" + kind.Name;
			Object o;
			if (loaded.TryGetValue(key, out o) && o) return o;
			byte[] data = File.ReadAllBytes(file);
			if (kind == typeof(TextAsset)) o = new TextAsset(data);
			else if (kind == typeof(AudioClip)) o = AudioClip.FromFile(name, data);
			else {
				Texture2D tex = kind == typeof(Sprite) ? (Texture2D)FromFile(file, typeof(Texture2D)) : new Texture2D(1, 1);
				if (kind == typeof(Texture2D)) tex.LoadImage(data);
				o = kind == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
			}
			o.name = name;
			return loaded[key] = o;
		}

		// <Assets>/Resources: env UNITY_ASSETS_PATH, else the nearest "Assets" folder up from the current directory or
		// from the program's folder.
		static string Root()
		{
			string assets = Environment.GetEnvironmentVariable("UNITY_ASSETS_PATH");
			if (string.IsNullOrEmpty(assets)) {
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
					for (DirectoryInfo d = new DirectoryInfo(start); d != null && assets == null; d = d.Parent) {
						if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) assets = Path.Combine(d.FullName, "Assets");
					}
					if (assets != null) break;
				}
			}
			return assets == null ? null : Path.Combine(assets, "Resources");
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> cache;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// Read from the file at first use (and again after Engine.Reset).
		static Dictionary<string, object> Data
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return cache;
				JsonData json = JsonMapper.ToObject(File.ReadAllText(FilePath));
				foreach (string key in json.Keys) {
					JsonData v = json[key];
					cache[key] = v.IsInt ? (int)v : v.IsLong ? (int)(long)v : v.IsDouble ? (float)(double)v : (object)(string)v;
				}
				return cache;
			}
		}
		internal static void Reload() { cache = null; }

		static T Get<T>(string key, T defaultValue) { object v; return Data.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void DeleteAll() { Data.Clear(); }

		/// <summary>
		/// Values reach the file only when Save is called here; Unity also writes PlayerPrefs to
		/// disk when the application quits.
		/// </summary>
		public static void Save()
		{
			var w = new JsonWriter { PrettyPrint = true };
			w.WriteObjectStart();
			foreach (KeyValuePair<string, object> e in Data) {
				w.WritePropertyName(e.Key);
				if (e.Value is int) w.Write((int)e.Value);
				else if (e.Value is float) w.Write((double)(float)e.Value);
				else w.Write((string)e.Value);
			}
			w.WriteObjectEnd();
			File.WriteAllText(FilePath, w.ToString());
		}
	}
}
