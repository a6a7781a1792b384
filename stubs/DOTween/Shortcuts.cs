// Stand-in for the DOTween tween kit (DG.Tweening): the Transform shortcuts (DOPath, DOMove, DORotate...),
// DOTween.Kill and the DOTweenPath component whose waypoints a scene sets.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public enum PathType { Linear, CatmullRom }
	/// <summary>
	/// DOTween also has PathMode Ignore, TopDown2D and Sidescroller2D, and RotateMode
	/// FastBeyond360, WorldAxisAdd and LocalAxisAdd; this stub has only the modes shown.
	/// </summary>
	public enum PathMode { Full3D }
	public enum RotateMode { Fast }

	public static class DOTween {
		public static void Kill(object targetOrId, bool complete = false) {
			DOTweenRunner.ForTarget(targetOrId, t => t.Kill(complete));
		}
	}

	public class DOTweenPath : MonoBehaviour {
		public List<Vector3> wps = new List<Vector3>();
	}

	// A path is drawn on straight lines between its waypoints, whatever its type.
	public static class ShortcutExtensions {
		static Tweener Move(Transform t, Vector3[] wps, float duration, bool local, AxisConstraint lockPos = AxisConstraint.None) {
			return DOTweenRunner.Add(new Tweener { target = t, wps = (Vector3[])wps.Clone(), duration = duration, local = local, lockPos = lockPos });
		}

		static Tweener Rotate(Transform t, Quaternion end, float duration, bool local, Vector3? lookAt = null) {
			return DOTweenRunner.Add(new Tweener { target = t, rot = true, q1 = end, duration = duration, local = local, lookAt = lookAt });
		}

		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) {
			return Move(target, path, duration, false);
		}

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) {
			return Move(target, path, duration, true);
		}

		/// <summary>
		/// snapping is ignored here, whereas in DOTween true snaps the tweened values to whole
		/// numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			return Move(target, new[] { endValue }, duration, false);
		}

		public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) {
			return Move(target, new[] { new Vector3(0f, 0f, endValue) }, duration, false, AxisConstraint.X | AxisConstraint.Y);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			return Rotate(target, Quaternion.Euler(endValue), duration, false);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			return Rotate(target, Quaternion.Euler(endValue), duration, true);
		}

		public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration) {
			return Rotate(target, Quaternion.identity, duration, false, towards);
		}

		/// <summary>
		/// DOTween's DOKill returns how many tweens it killed, but here it returns nothing.
		/// </summary>
		public static void DOKill(this Component target, bool complete = false) {
			DOTween.Kill(target, complete);
		}

		public static void DORewind(this Component target, bool includeDelay = true) {
			DOTweenRunner.ForTarget(target, t => t.Rewind(false));
		}

		public static void DORestart(this Component target, bool includeDelay = true) {
			DOTweenRunner.ForTarget(target, t => t.Rewind(true));
		}
	}
}
