// Stand-in for the Unity engine: objects, game objects and components, with Unity's null rules and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		/// <summary>
		/// Built from the runtime's identity hash, which two live objects can share, while Unity's
		/// instance IDs are unique.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			return (T)Cloner.Clone(original, parent, t => { t.position = position; t.rotation = rotation; });
		}

		// Destroyed at the end of the frame, or after t seconds of game time.
		public static void Destroy(Object obj, float t = 0f) { if (obj) EngineHost.ScheduleDestroy(obj, t); }
		/// <summary>
		/// A child marks its whole root as kept here; Unity keeps only root objects and just warns
		/// when given a child or a component on one.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			return EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, keepOnLoad, isAsset;
		public Transform transform { get; }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws on setting a tag the project
		/// does not define.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			EngineHost.objects.Add(this);
			foreach (var t in types) AddComponent(t);
		}

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string t) { return tag == t; }

		// Runs a change and gives each behaviour whose active state changed its OnEnable or OnDisable, as Unity does.
		internal void ChangeActive(Action change) {
			var all = transform.Subtree().SelectMany(t => t.gameObject.components).OfType<Behaviour>().ToList();
			var before = all.Select(b => b.isActiveAndEnabled).ToList();
			change();
			for (int i = 0; i < all.Count; i++) if (all[i].isActiveAndEnabled != before[i]) all[i].Activated(!before[i]);
		}
		public void SetActive(bool value) { if (value != activeFlag) ChangeActive(() => activeFlag = value); }

		void Attach(Component c) { c.gameObject = this; components.Add(c); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Cloner.FillDefaults(c);
			if (c is Behaviour b && activeInHierarchy) b.Activated(true);
			return c;
		}
		internal Component AttachCopy(Component c) { Attach(c); return c; }
		internal void RemoveComponent(Component c) { components.Remove(c); c.destroyed = true; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			// The object itself is always searched; its children only while active, unless includeInactive.
			return transform.Subtree().Where(t => includeInactive || t == transform || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent)
				if ((t == transform || t.gameObject.activeInHierarchy) && t.gameObject.GetComponent<T>() is T c) return c;
			return default(T);
		}

		public static GameObject Find(string name) {
			return EngineHost.Live().FirstOrDefault(g => g.activeInHierarchy && (g.name == name || g.transform.Path().EndsWith("/" + name)));
		}
		public static GameObject FindGameObjectWithTag(string tag) { return EngineHost.Live().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }

		// Calls the named method on every script of this object that has it, at any visibility.
		public void SendMessage(string methodName, object value = null) {
			// A name that no script has is silently ignored here; Unity's SendMessage requires a
			// receiver by default and logs an error when none is found.
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Message(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true, awoken, started;
		public bool enabled {
			get { return enabledFlag; }
			set { if (value != enabledFlag) gameObject.ChangeActive(() => enabledFlag = value); }
		}
		public bool isActiveAndEnabled { get { return enabledFlag && !destroyed && gameObject.activeInHierarchy && !gameObject.transform.root.gameObject.isAsset; } }

		// Awake the first time the object is active, then OnEnable; OnDisable when it goes.
		internal void Activated(bool on) {
			if (gameObject.transform.root.gameObject.isAsset) return;
			if (EngineHost.deferring > 0) { if (on) EngineHost.deferred.Add(this); return; }
			if (on && !awoken && gameObject.activeInHierarchy) { awoken = true; Message("Awake"); }
			if (on && !isActiveAndEnabled) return;
			if (!on && !gameObject.activeInHierarchy && this is MonoBehaviour m) m.StopAllCoroutines();
			Message(on ? "OnEnable" : "OnDisable");
		}

		internal bool Message(string name, object arg = null) {
			if (this is MonoBehaviour m) return m.Call(name, arg);
			return false;
		}
	}
}
