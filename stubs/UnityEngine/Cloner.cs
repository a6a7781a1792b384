// Stand-in for the Unity engine: Instantiate's copy of a game object with its children and its components'
// serialized fields (public or [SerializeField]; all fields of the engine's own components), references
// inside the copied hierarchy pointing at the copies, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Cloner {
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Transform parent, Action<Transform> place = null) {
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			EngineHost.deferring++;
			try {
				var copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
				place?.Invoke(copy.transform);
				return map[original];
			}
			finally { EngineHost.EndDefer(); }
		}

		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map) {
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeFlag = s.activeFlag };
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (var c in s.components) {
				if (c is Transform) continue;
				var copy = g.AttachCopy((Component)Activator.CreateInstance(c.GetType(), true));
				if (copy is Behaviour b) { b.enabledFlag = ((Behaviour)c).enabledFlag; EngineHost.deferred.Add(b); }
				map[c] = copy;
			}
			foreach (Transform child in s.transform) CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Serialized(f, engine)) continue;
					var v = Copy(f.GetValue(from), map);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static bool Serialized(FieldInfo f, bool engine) {
			return !f.IsInitOnly && !f.IsNotSerialized && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)));
		}

		// A new script's serialized fields that are null are empty, as a scene or AddComponent gives them in Unity.
		internal static void FillDefaults(Component c) {
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					var type = f.FieldType;
					if (!Serialized(f, false) || f.GetValue(c) != null) continue;
					if (type.IsArray) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
					else if (type == typeof(string)) f.SetValue(c, "");
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(type));
					else if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type))
						f.SetValue(c, Activator.CreateInstance(type, true));
				}
		}

		static object Copy(object v, Dictionary<Object, Object> map) {
			// A struct is returned whole, so it keeps fields that Unity does not serialize and
			// would not carry over.
			if (v == null || v is string || v is ValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var type = v.GetType();
			if (v is Array a) {
				var arr = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), map); if (e != Skip) arr.SetValue(e, i); }
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)v) { var e = Copy(item, map); if (e != Skip) list.Add(e); }
				return list;
			}
			if (!type.IsSerializable || type.Assembly == typeof(object).Assembly || v is Delegate) return Skip;
			var copy = Activator.CreateInstance(type, true);
			// This copies every instance field of a nested serializable object, including private
			// and readonly ones, while Unity copies only its public or [SerializeField] fields.
			for (var t = type; t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					var e = Copy(f.GetValue(v), map);
					if (e != Skip) f.SetValue(copy, e);
				}
			return copy;
		}
	}
}
