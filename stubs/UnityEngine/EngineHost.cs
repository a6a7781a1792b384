// Stand-in for the Unity engine: the frame loop, Time and Input. EngineHost is the host's part only
// (what Unity itself does): step frames, set input and screen size, build scenes and prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	/// <summary>
	/// Static Time and Input hold the state that EngineHost's setters change and that each Step
	/// advances. Each frame sends its messages to started, active scripts in a fixed order, then
	/// clears one-frame input, runs due destroys and any queued scene load.
	/// </summary>
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static bool mouse, mouseUp;
		public static Vector3 mousePosition { get; internal set; }
		public static bool mousePresent { get; internal set; } = true;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only button 0 is kept and any other button gives false, unlike Unity, which also tracks
		/// the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}

	public static class EngineHost {
		internal class Invocation { public MonoBehaviour target; public string method; public float at, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly List<Behaviour> deferred = new List<Behaviour>();
		internal static int deferring;
		static readonly HashSet<GameObject> visible = new HashSet<GameObject>();
		static float fixedTime;
		static bool inFrame;
		static (string name, AsyncOperation op)? pendingLoad;

		/// <summary>Unscaled seconds of one frame.</summary>
		public static float FrameTime = 1f / 60f;

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToList(); }
		static List<MonoBehaviour> Scripts() { return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList(); }
		static void Send(string message) { foreach (var b in Scripts()) if (b.isActiveAndEnabled && b.started) b.Call(message, null); }

		/// <summary>Everything goes: objects, time, input. For a fresh run.</summary>
		public static void Reset() {
			foreach (var g in objects.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); invokes.Clear(); destroys.Clear(); deferred.Clear(); visible.Clear();
			deferring = 0; pendingLoad = null; fixedTime = 0;
			Time.time = 0; Time.frameCount = 0; Time.timeScale = 1f;
			Input.keys.Clear(); Input.touches.Clear(); Input.mouse = false; Input.mousePresent = true;
			SceneManager.activeScene = new Scene();
			Leaves.Reset();
		}

		/// <summary>Builds objects as a scene file would: their fields are set before Awake and OnEnable run.</summary>
		public static void Build(Action build) {
			deferring++;
			try { build(); }
			finally { EndDefer(); }
		}
		internal static void EndDefer() {
			if (--deferring > 0) return;
			var list = deferred.Distinct().ToList();
			deferred.Clear();
			foreach (var b in list) if (!b.destroyed) b.Activated(true);
		}

		/// <summary>Marks an object as a prefab asset: not in the scene, only copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go) { go.isAsset = true; return go; }

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetMouse(bool pressed, Vector3 position) {
			Input.mouseUp = !pressed && Input.mouse;
			Input.mouse = pressed;
			Input.mousePosition = position;
		}
		/// <summary>One finger on the screen in that phase, or none when phase is null.</summary>
		public static void SetTouch(Vector2 position, TouchPhase? phase) {
			Input.touches.Clear();
			if (phase != null) Input.touches.Add(new Touch { position = position, phase = phase.Value });
			Input.mousePresent = false;
		}
		public static void PressKey(KeyCode key) { Input.keys.Add(key); Input.down.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.keys.Remove(key); Input.up.Add(key); }

		/// <summary>Runs frames: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, visibility, OnGUI, then destroys and scene loads.</summary>
		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame() {
			inFrame = true;
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Scripts()) if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Call("Start", null); }
			// Time.time and Time.deltaTime keep the frame's values during FixedUpdate here, unlike
			// Unity, where they read fixedTime and fixedDeltaTime there.
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
				Send("FixedUpdate");
				foreach (var body in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList())
					if (body is Rigidbody r) r.Move(Time.fixedDeltaTime); else if (body is Rigidbody2D r2) r2.Move(Time.fixedDeltaTime);
			}
			Send("Update");
			foreach (var inv in invokes.ToList()) {
				while (invokes.Contains(inv) && inv.at <= Time.time) {
					if (inv.rate < 0) invokes.Remove(inv); else inv.at += Mathf.Max(inv.rate, Time.fixedDeltaTime / 2);
					if (inv.target) inv.target.Call(inv.method, null); else invokes.Remove(inv);
				}
			}
			foreach (var b in Scripts()) {
				// A disabled script's coroutines wait here, unlike Unity, where disabling the
				// component alone leaves them running.
				foreach (var c in b.coroutines.ToList()) if (b.isActiveAndEnabled && c.Ready()) c.Advance();
				b.coroutines.RemoveAll(c => c.done);
			}
			Send("LateUpdate");
			UpdateVisibility();
			Send("OnGUI");
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
			Input.down.Clear(); Input.up.Clear(); Input.mouseUp = false;
			inFrame = false;
			if (pendingLoad != null) LoadNow();
		}

		// OnBecameVisible and OnBecameInvisible when an object with a Renderer comes into or leaves the main camera's view.
		static void UpdateVisibility() {
			// Only the main camera counts here, unlike Unity, where a renderer seen by any camera,
			// the editor's scene view included, is visible.
			var cam = Camera.main;
			foreach (var g in Live()) {
				var r = g.GetComponent<Renderer>();
				if (r == null) continue;
				bool seen = cam != null && g.activeInHierarchy && r.enabled && cam.Sees(g.transform.position);
				if (seen == visible.Contains(g)) continue;
				if (seen) visible.Add(g); else visible.Remove(g);
				if (g.activeInHierarchy) foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList()) b.Call(seen ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) {
			if (!inFrame && t <= 0) DestroyNow(obj); else destroys.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj) {
			if (!obj) return;
			if (!(obj is GameObject) && !(obj is Component)) { obj.destroyed = true; return; }
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				if (c is Behaviour b && b.isActiveAndEnabled) b.Activated(false);
				if (c is Behaviour ab && ab.awoken) ab.Message("OnDestroy");
				c.gameObject.RemoveComponent(c);
				return;
			}
			go.SetActive(false);
			foreach (var t in go.transform.Subtree().ToList()) {
				foreach (var b in t.gameObject.components.OfType<Behaviour>().Where(b => b.awoken).ToList()) b.Message("OnDestroy");
				foreach (var c in t.gameObject.components) c.destroyed = true;
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			go.transform.parent?.children.Remove(go.transform);
			invokes.RemoveAll(i => !i.target);
		}

		internal static AsyncOperation RequestLoad(string name) {
			var op = new AsyncOperation();
			pendingLoad = (name, op);
			if (!inFrame) LoadNow();
			return op;
		}

		// Every object not kept by DontDestroyOnLoad goes, the active scene changes, and sceneLoaded lets the host put the scene in.
		static void LoadNow() {
			var (name, op) = pendingLoad.Value;
			pendingLoad = null;
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			destroys.RemoveAll(d => !d.obj);
			visible.Clear();
			SceneManager.activeScene = new Scene { name = name };
			deferring++;
			try { SceneManager.RaiseLoaded(); }
			finally { EndDefer(); }
			op.isDone = true;
		}
	}
}
