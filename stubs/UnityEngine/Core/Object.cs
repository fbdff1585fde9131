// Stand-in for UnityEngine's Object, Component, Behaviour, MonoBehaviour and GameObject (the Unity engine is not
// available here). A destroyed Object compares equal to null; the scene lives in Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's scene objects: each GameObject keeps a component list whose first entry is
	/// always its Transform, scene membership is the Engine.objects list, and awakening, enabling,
	/// destruction, cloning and coroutines are handed to Engine, so these classes only work
	/// together with that Engine's state.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		internal Object CloneAsset() { var copy = (Object)MemberwiseClone(); copy.id = ++nextId; return copy; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go) go.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		// Objects on active GameObjects of the scene, in creation order.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true, awoken, started;

		// Enabling or disabling an awoken behaviour on an active object sends OnEnable / OnDisable.
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && go != null && go.activeInHierarchy && !go.isPrefab) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelfFlag = true, dontDestroy, isPrefab;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			isPrefab = Engine.CreatingPrefab;
			if (register && !isPrefab) Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public string tag { get; set; } = "Untagged";
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool before = activeInHierarchy;
			activeSelfFlag = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// Attaches the required components first, then the new one; Awake and OnEnable run at once on an active object.
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return Engine.ReplaceTransform(this, type);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) {
					if (t != null && !t.IsAbstract && !t.IsInterface && GetComponent(t) == null) AddComponent(t);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			var b = c as Behaviour;
			if (b != null && !isPrefab && activeInHierarchy) Engine.Activate(b);
			return c;
		}

		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		// Depth first, this object first; inactive objects are skipped unless includeInactive.
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.comps.OfType<T>());
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, found);
		}
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		// Calls the method (private ones too) on every MonoBehaviour of this object; nothing on an inactive object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (destroyed || !activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray()) {
				MethodInfo m = Engine.FindMethod(b.GetType(), methodName, 1) ?? Engine.FindMethod(b.GetType(), methodName, 0);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
				Engine.Invoke(b, m, ps.Length == 0 ? null : new[] { arg });
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// "name" or a path "root/child/..." (a leading "/" means from a root); active objects only.
		public static GameObject Find(string name)
		{
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (Transform root in Engine.Roots.Select(g => g.transform)) {
					if (root.name != parts[0]) continue;
					Transform t = parts.Length > 1 ? root.Find(parts[1]) : root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}
