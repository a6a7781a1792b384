// Stand-in for the Unity engine: MonoBehaviour with its messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// Messages are found by name on the script's class at any visibility; an exception is logged and the frame goes on.
		internal bool Call(string name, object arg) {
			var key = (GetType(), name);
			if (!messages.TryGetValue(key, out var m)) {
				for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == (arg == null ? 0 : 1)) break; }
				messages[key] = m;
			}
			if (m == null) return false;
			try {
				var result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
				// Any message that returns an IEnumerator is started as a coroutine here; Unity
				// does this only for some messages such as Start, and not for Awake or Update.
				if (result is IEnumerator routine) StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(Coroutine routine) { routine.done = true; coroutines.Remove(routine); }
		public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

		// Invoke counts game time and goes on while the object is inactive, until cancelled or destroyed.
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: nested enumerators run inside it; it waits a frame, game seconds or another coroutine.
	public sealed class Coroutine : YieldInstruction {
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float until;
		int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Ready() {
			if (done || frame == Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is Coroutine c) return c.done;
			if (wait is AsyncOperation op) return op.isDone;
			return true;
		}

		internal void Advance() {
			frame = Time.frameCount;
			while (stack.Count > 0 && !done) {
				bool more;
				try { more = stack.Peek().MoveNext(); }
				catch (Exception e) { Debug.LogError(e); break; }
				if (!more) { stack.Pop(); continue; }
				var y = stack.Peek().Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				wait = y;
				if (y is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
			done = true;
		}
	}
}
