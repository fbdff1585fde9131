// Stand-in for the Unity engine's player loop (the Unity engine is not available here): the scene, the lifecycle
// messages (found by name on the runtime type, private ones included), coroutines, the destroy queue,
// Instantiate and scene loads. The host drives it with Engine.Step; Time, Application and Screen go with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingFor;
		internal int yieldFrame, endOfFrame;
		internal float yieldTime;
		internal bool done;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static bool inEndOfFrame;

		/// <summary>Set by the host: builds the named scene (called by Application.LoadLevel).</summary>
		public static Action<string> SceneBuilder;
		/// <summary>While true, new GameObjects are prefab assets: out of the scene, no lifecycle messages.</summary>
		public static bool CreatingPrefab;
		/// <summary>True while Step runs.</summary>
		public static bool InFrame { get; private set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Root GameObjects of the scene in creation order.</summary>
		public static IList<GameObject> Roots { get { return objects.Where(g => g.transform.parent == null).ToList(); } }
		/// <summary>Every GameObject of the scene in creation order.</summary>
		public static IList<GameObject> AllObjects { get { return objects.ToList(); } }

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, OnGUI, WaitForEndOfFrame, destroys, scene load.</summary>
		public static void Step(float deltaTime)
		{
			InFrame = true;
			try {
				Time.Advance(deltaTime);
				Input.NextFrame();
				foreach (Behaviour b in Live()) {
					if (b.started || !b.isActiveAndEnabled) continue;
					b.started = true;
					var r = Call(b, "Start") as IEnumerator;
					if (r != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, r);
				}
				// No FixedUpdate is ever sent, unlike Unity, which calls it on a fixed timestep
				// before Update, so physics-style code in FixedUpdate never runs under this loop.
				Send("Update", true);
				RunCoroutines(false);
				Send("LateUpdate", true);
				// OnGUI is sent once per frame here, whereas Unity calls it several times per
				// frame, once for each GUI event such as layout, repaint and input, so code that
				// counts OnGUI calls sees fewer of them here.
				Send("OnGUI", true);
				inEndOfFrame = true;
				RunCoroutines(true);
				inEndOfFrame = false;
				foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
					if (d.Value > Time.time) continue;
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			} finally {
				InFrame = false;
				inEndOfFrame = false;
			}
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevel(level); }
		}

		/// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
		public static void SendApplicationPause(bool paused) { Send("OnApplicationPause", false, paused); }

		/// <summary>For tests: destroys every object and clears Resources registrations, PlayerPrefs' cache, Time and Input.</summary>
		public static void Reset()
		{
			// OnDestroy may make new objects (a singleton's Instance), so this goes round until none is left.
			for (int i = 0; i < 5 && objects.Count > 0; i++) foreach (GameObject g in Roots) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			CreatingPrefab = false;
			QuitRequested = false;
			Resources.Clear();
			PlayerPrefs.Reload();
			Time.Reset();
			Input.Clear();
			Application.loadedLevelName = "";
		}

		internal static void LoadLevel(string name)
		{
			if (InFrame) { pendingLevel = name; return; }
			foreach (GameObject g in Roots) if (!g.dontDestroy) DestroyNow(g);
			Application.loadedLevelName = name;
			if (SceneBuilder != null) SceneBuilder(name);
		}

		// Behaviours of the scene's active objects, in creation order (a snapshot).
		static List<Behaviour> Live()
		{
			var list = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) list.AddRange(g.comps.OfType<Behaviour>());
			return list;
		}

		static void Send(string message, bool needStarted, params object[] args)
		{
			foreach (Behaviour b in Live()) {
				if ((b.started || !needStarted && b.awoken) && b.isActiveAndEnabled && !b.destroyed) Call(b, message, args);
			}
		}

		// The method declared nearest to the runtime type with that name and parameter count, any access.
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
			}
			return methods[key] = found;
		}

		internal static object Call(Behaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			return m == null ? null : Invoke(b, m, args.Length == 0 ? null : args);
		}

		// Like Unity, an exception thrown by game code is logged and the frame goes on.
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Activate(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.isEnabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		// The object's activeInHierarchy changed: Awake/OnEnable or OnDisable (and coroutines stop) down the hierarchy.
		internal static void ActivationChanged(GameObject go, bool active)
		{
			var list = new List<GameObject>();
			Collect(go.transform, list, true);
			foreach (GameObject g in list) {
				foreach (Behaviour b in g.comps.OfType<Behaviour>().ToArray()) {
					if (b.destroyed || g.activeInHierarchy != active) continue;
					if (active) Activate(b);
					else {
						if (b.awoken && b.isEnabled) Call(b, "OnDisable");
						StopCoroutines(c => c.owner == b);
					}
				}
			}
		}
		static void Collect(Transform t, List<GameObject> list, bool first)
		{
			if (!first && !t.gameObject.activeSelf) return;
			list.Add(t.gameObject);
			foreach (Transform c in t.children.ToArray()) Collect(c, list, false);
		}

		internal static Component ReplaceTransform(GameObject go, Type type)
		{
			Transform old = go.transform;
			if (type.IsInstanceOfType(old)) return old;
			var t = (Transform)Activator.CreateInstance(type, true);
			t.go = go;
			t.lp = old.lp; t.lr = old.lr; t.ls = old.ls; t.par = old.par; t.children = old.children;
			if (old.par != null) old.par.children[old.par.children.IndexOf(old)] = t;
			foreach (Transform c in t.children) c.par = t;
			go.comps[0] = t;
			old.destroyed = true;
			return t;
		}

		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			var comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (go == null && comp == null) { obj.destroyed = true; return; }
			GameObject[] gos = go == null ? new GameObject[0] : go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
			Component[] list = go == null ? new[] { comp } : gos.SelectMany(g => g.comps).ToArray();
			foreach (Behaviour b in list.OfType<Behaviour>()) {
				bool live = !b.gameObject.isPrefab && b.awoken;
				if (live && b.isActiveAndEnabled) Call(b, "OnDisable");
				if (live) Call(b, "OnDestroy");
			}
			if (go != null) go.transform.SetParentRaw(null);
			else comp.gameObject.comps.Remove(comp);
			foreach (Component c in list) {
				c.destroyed = true;
				StopCoroutines(r => r.owner == c);
			}
			foreach (GameObject g in gos) { g.destroyed = true; objects.Remove(g); }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.gameObject != null && !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.Where(c => match(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || !coroutines.Contains(c)) continue;
				if (!c.owner) { StopCoroutines(x => x == c); continue; }
				if (Ready(c, endOfFrame)) Resume(c);
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitingFor;
			if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= c.endOfFrame;
			if (endOfFrame) return false;
			var child = w as Coroutine;
			if (child != null) return child.done;
			var custom = w as CustomYieldInstruction;
			if (custom != null) return !custom.keepWaiting;
			if (Time.frameCount <= c.yieldFrame) return false;
			var seconds = w as WaitForSeconds;
			return seconds == null || Time.time >= c.yieldTime + seconds.seconds;
		}

		static void Resume(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				// Like Unity, a coroutine waiting on this one goes on in the same frame.
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine parent in coroutines.Where(p => p.waitingFor == c).ToArray()) if (parent.owner) Resume(parent);
				return;
			}
			object w = c.routine.Current;
			var nested = w as IEnumerator;
			if (nested != null && !(w is CustomYieldInstruction)) w = StartCoroutine(c.owner, nested);
			c.waitingFor = w;
			c.yieldFrame = Time.frameCount;
			c.yieldTime = Time.time;
			c.endOfFrame = InFrame && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null) {
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray()) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (root.activeInHierarchy && !root.isPrefab) ActivationChanged(root, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name, true) { tag = src.tag };
			g.activeSelfFlag = src.activeSelfFlag;
			map[src] = g;
			Transform st = src.transform, t = (Transform)ReplaceTransform(g, st.GetType());
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			var srt = st as RectTransform;
			if (srt != null) {
				var rt = (RectTransform)t;
				rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot; rt.sizeDelta = srt.sizeDelta;
			}
			map[st] = t;
			foreach (Component c in src.comps.Skip(1)) {
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				var b = c as Behaviour;
				if (b != null) ((Behaviour)n).isEnabled = b.isEnabled;
				map[c] = n;
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, map).transform.SetParentRaw(t);
			return g;
		}

		// Copies the fields Unity would keep: values, Object references (pointed into the copy when they point into
		// the original), arrays, lists, dictionaries and [Serializable] classes of the project, deep. Delegates,
		// readonly and [NonSerialized] fields keep what the copy's constructor gave them.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every non-readonly field is copied, private ones without [SerializeField]
					// included, and dictionaries are copied deeply, whereas Unity's Instantiate
					// leaves such private fields and dictionaries as the new object's own
					// initializers set them.
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v;
					if (CopyValue(f.GetValue(src), map, out v)) f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object mapped;
			if (map.TryGetValue(v, out mapped)) { result = mapped; return true; }
			if (v is Object) return true;
			if (v is Delegate) return false;
			Type t = v.GetType();
			var array = v as Array;
			if (array != null) {
				Array a = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < a.Length; i++) { object e; CopyValue(array.GetValue(i), map, out e); a.SetValue(e, i); }
				result = a;
			} else if (v is IDictionary) {
				var d = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) { object k, x; CopyValue(e.Key, map, out k); CopyValue(e.Value, map, out x); d[k] = x; }
				result = d;
			} else if (v is IList && t.IsGenericType) {
				var l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object x; CopyValue(e, map, out x); l.Add(x); }
				result = l;
			} else if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly) {
				result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = result;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType) {
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object x;
						if (CopyValue(f.GetValue(v), map, out x)) f.SetValue(result, x);
					}
				}
			} else return false;
			return true;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// timeScale is fixed at 1 and has no setter, unlike Unity, where it can be set to slow,
		/// speed up or pause scaled time.
		/// </summary>
		public static float timeScale { get; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// The host's step is taken as is, however large, whereas Unity clamps deltaTime to
			// Time.maximumDeltaTime, so one long step here moves Time.time and WaitForSeconds
			// timers by its full length.
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0f; frameCount = 0; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		/// <summary>Raised for every UnityEngine.Debug log.</summary>
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type); }

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		/// <summary>OSXEditor, so the game takes its editor paths; env UNITY_PLATFORM (an enum name) overrides.</summary>
		public static RuntimePlatform platform { get { return Env("UNITY_PLATFORM", RuntimePlatform.OSXEditor); } }
		/// <summary>Japanese; env UNITY_SYSTEM_LANGUAGE (an enum name) overrides.</summary>
		public static SystemLanguage systemLanguage { get { return Env("UNITY_SYSTEM_LANGUAGE", SystemLanguage.Japanese); } }

		static T Env<T>(string name, T fallback) where T : struct
		{
			T v;
			return Enum.TryParse(Environment.GetEnvironmentVariable(name), true, out v) ? v : fallback;
		}

		/// <summary>env UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/hotaru-no-sato; created on first use.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "hotaru-no-sato");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Destroys every root not kept with DontDestroyOnLoad and has Engine.SceneBuilder build the scene
		/// (at the end of the current frame when called during Engine.Step).</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		/// <summary>Writes a blank screen-sized PNG to persistentDataPath/filename.</summary>
		public static void CaptureScreenshot(string filename)
		{
			var tex = new Texture2D(Screen.width, Screen.height);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), tex.EncodeToPNG());
		}

		/// <summary>
		/// Only prints the URL to standard output; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>Sends OnApplicationQuit to every active behaviour, saves PlayerPrefs and sets Engine.QuitRequested.</summary>
		public static void Quit()
		{
			foreach (GameObject g in Engine.AllObjects) {
				if (!g.activeInHierarchy) continue;
				foreach (Behaviour b in g.comps.OfType<Behaviour>().ToArray()) if (b.isActiveAndEnabled) Engine.Call(b, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Both sizes are settable fixed defaults here, unlike Unity, where Screen.width and
		/// Screen.height are read-only and report the real window or device size.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}
}
