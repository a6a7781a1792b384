// Stand-in for the ICode kit's helpers: FsmUtility, OnGUIProxy, ArrayUtility and TypeUtility.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ICode
{
	public static class FsmUtility
	{
		public static ICodeBehaviour GetBehaviour(GameObject gameObject)
		{
			return gameObject.GetComponent<ICodeBehaviour>();
		}

		public static Vector3 GetPosition(FsmGameObject target, FsmVector3 position)
		{
			return target != null && !target.IsNone && target.Value != null ? target.Value.transform.position : position.Value;
		}

		public static T GetRandom<T>(IList<T> list)
		{
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}

	public class OnGUIProxy : MonoBehaviour
	{
		public event Action onGUI;

		void OnGUI()
		{
			onGUI?.Invoke();
		}
	}
}

namespace ICode.Reflection
{
	public static class ArrayUtility
	{
		public static object[] Add(object[] array, object item)
		{
			return Insert(array, item, array.Length);
		}

		public static object[] Insert(object[] array, object item, int index)
		{
			var list = array.ToList();
			list.Insert(index, item);
			return list.ToArray();
		}

		public static object[] RemoveAt(object[] array, int index)
		{
			var list = array.ToList();
			list.RemoveAt(index);
			return list.ToArray();
		}

		public static object[] Reverse(object[] array)
		{
			return Enumerable.Reverse(array).ToArray();
		}
	}

	public static class TypeUtility
	{
		// By full or short name, among the loaded assemblies (the engine's included).
		public static Type GetType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				Type type = types.FirstOrDefault(t => t != null && (t.FullName == name || t.Name == name));
				if (type != null) return type;
			}
			return null;
		}
	}
}
