// Stand-in for the DOTween tween kit (DG.Tweening): the tweens themselves and the hidden runner that
// steps them every frame on scaled time, moving and turning their target Transform for real.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	/// <summary>
	/// DOTween has many more Ease curves and a LoopType Incremental, which adds each loop's change
	/// on top of the last; this stub has only the members shown.
	/// </summary>
	public enum Ease { Linear, OutQuad, InCubic, InOutBack }
	public enum LoopType { Restart, Yoyo }
	public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public class Tween {
		public float timeScale = 1f;
		internal Transform target;
		internal bool local, rot, speedBased, autoKill = true, playing = true, started, complete, killed, closePath;
		internal float duration, elapsed, lookAhead = -1f;
		internal int loops = 1, loop, wp = -1;
		internal Ease ease = Ease.OutQuad;
		internal LoopType loopType;
		internal AxisConstraint lockPos, lockRot;
		internal Vector3[] wps, pts;
		internal float[] cum;
		internal Quaternion q0, q1;
		internal Vector3? lookAt;
		internal TweenCallback onComplete;
		internal TweenCallback<int> onWaypoint;

		/// <summary>
		/// In DOTween Play and Pause return the tween so calls can be chained, but here they return
		/// nothing.
		/// </summary>
		public void Play() { playing = true; }
		public void Pause() { playing = false; }

		public void Kill(bool complete = false) {
			if (killed) return;
			if (complete && loops >= 0 && !this.complete) {
				if (!started) Startup();
				loop = loops - 1;
				Apply(1f);
				onComplete?.Invoke();
			}
			killed = true;
		}

		internal void Rewind(bool play) {
			if (started) {
				loop = 0; elapsed = 0f; complete = false;
				TweenCallback<int> w = onWaypoint;
				onWaypoint = null; Apply(0f); onWaypoint = w; wp = -1;
			}
			playing = play;
		}

		void Startup() {
			started = true;
			if (rot) {
				q0 = local ? target.localRotation : target.rotation;
				if (lookAt.HasValue) {
					Vector3 d = lookAt.Value - target.position;
					q1 = d.sqrMagnitude > 0f ? Quaternion.LookRotation(d) : q0;
				}
				if (speedBased) duration = Quaternion.Angle(q0, q1) / duration;
				return;
			}
			Vector3 s = local ? target.localPosition : target.position;
			List<Vector3> l = new List<Vector3>(wps);
			l.Insert(0, s);
			if (closePath) l.Add(s);
			pts = l.ToArray();
			cum = new float[pts.Length];
			for (int i = 0; i < pts.Length; i++) {
				pts[i] = Locked(pts[i], s, lockPos);
				if (i > 0) cum[i] = cum[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
			}
			if (speedBased) duration = cum[cum.Length - 1] / duration;
		}

		static Vector3 Locked(Vector3 v, Vector3 keep, AxisConstraint a) {
			if ((a & AxisConstraint.X) != 0) v.x = keep.x;
			if ((a & AxisConstraint.Y) != 0) v.y = keep.y;
			if ((a & AxisConstraint.Z) != 0) v.z = keep.z;
			return v;
		}

		internal void Update(float dt) {
			if (!started) Startup();
			elapsed += dt * timeScale;
			while (!killed) {
				if (duration > 0f && elapsed < duration) { Apply(elapsed / duration); return; }
				Apply(1f);
				if (killed) return;
				if (loops >= 0 && loop >= loops - 1) {
					complete = true;
					if (autoKill) killed = true;
					onComplete?.Invoke();
					return;
				}
				loop++;
				if (loopType == LoopType.Restart) wp = -1;
				if (duration <= 0f) return;
				elapsed -= duration;
			}
		}

		// t is the time fraction within the current loop; a Yoyo loop with odd index runs backwards
		void Apply(float t) {
			bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
			float p = Eval(back ? 1f - t : t);
			if (rot) {
				Quaternion q = Quaternion.Slerp(q0, q1, p);
				if (local) target.localRotation = q; else target.rotation = q;
				return;
			}
			Vector3 cur = local ? target.localPosition : target.position;
			Vector3 pos = Locked(PointAt(p), cur, lockPos);
			if (local) target.localPosition = pos; else target.position = pos;
			if (lookAhead >= 0f) {
				float b = Mathf.Min(p + lookAhead, 1f);
				Vector3 dir = PointAt(b) - PointAt(Mathf.Max(b - Mathf.Max(lookAhead, 0.0001f), 0f));
				if (back) dir = -dir;
				if (dir.sqrMagnitude > 1e-8f) {
					Quaternion cr = local ? target.localRotation : target.rotation;
					Quaternion q = Quaternion.Euler(Locked(Quaternion.LookRotation(dir).eulerAngles, cr.eulerAngles, lockRot));
					if (local) target.localRotation = q; else target.rotation = q;
				}
			}
			if (onWaypoint == null) return;
			float d = p * cum[cum.Length - 1];
			int idx = 0;
			while (idx < cum.Length - 1 && cum[idx + 1] <= d) idx++;
			while (wp != idx && !killed) {
				wp += wp < idx ? 1 : -1;
				onWaypoint(wp);
			}
		}

		// p is the eased fraction of the path's length; outside 0..1 the end segments are extended
		Vector3 PointAt(float p) {
			float d = p * cum[cum.Length - 1];
			int i = 1;
			while (i < pts.Length - 1 && d > cum[i]) i++;
			if (i >= pts.Length) return pts[0];
			float len = cum[i] - cum[i - 1];
			if (len <= 0f) return pts[i];
			return pts[i - 1] + (pts[i] - pts[i - 1]) * ((d - cum[i - 1]) / len);
		}

		float Eval(float x) {
			switch (ease) {
			case Ease.OutQuad: return -x * (x - 2f);
			case Ease.InCubic: return x * x * x;
			case Ease.InOutBack:
				const float s = 1.70158f * 1.525f;
				x *= 2f;
				if (x < 1f) return 0.5f * (x * x * ((s + 1f) * x - s));
				x -= 2f;
				return 0.5f * (x * x * ((s + 1f) * x + s) + 2f);
			default: return x;
			}
		}
	}

	public class Tweener : Tween {
		public Tweener SetEase(Ease e) { ease = e; return this; }
		public Tweener SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
		public Tweener SetAutoKill(bool autoKillOnCompletion = true) { autoKill = autoKillOnCompletion; return this; }
		public Tweener SetSpeedBased(bool isSpeedBased = true) { speedBased = isSpeedBased; return this; }
		public Tweener SetLookAt(float lookAhead) { this.lookAhead = lookAhead; return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tweener OnWaypointChange(TweenCallback<int> action) { onWaypoint = action; return this; }
		public Tweener SetOptions(bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None) {
			this.closePath = closePath; lockPos = lockPosition; lockRot = lockRotation;
			return this;
		}
	}

	// Hidden runner kept across scenes; a tween whose target was destroyed is dropped.
	class DOTweenRunner : MonoBehaviour {
		internal static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenRunner instance;

		internal static Tweener Add(Tweener t) {
			if (instance == null) {
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenRunner>();
			}
			tweens.Add(t);
			return t;
		}

		internal static void ForTarget(object target, System.Action<Tween> act) {
			foreach (Tween t in tweens.ToArray())
				if (!t.killed && (object)t.target == target) act(t);
			tweens.RemoveAll(t => t.killed);
		}

		void Update() {
			foreach (Tween t in tweens.ToArray()) {
				if (t.target == null) t.killed = true;
				if (!t.killed && t.playing && !t.complete) t.Update(Time.deltaTime);
			}
			tweens.RemoveAll(t => t.killed);
		}
	}
}
