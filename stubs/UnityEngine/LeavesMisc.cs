// Stand-in for the engine (UnityEngine): the attributes the scripts carry, input enums and Touch, UnityEvent, and
// the (empty) namespaces UnityEngine.UI and UnityEngine.Serialization that scripts name in a using.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute(float height = 8) { this.height = height; } }
	public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }

	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TextAnchor { UpperCenter = 1, LowerCenter = 7 }
	public enum ForceMode { Force = 0, Impulse = 1 }
	public enum ForceMode2D { Force, Impulse }

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Helpers of the leaves; Reset is for the engine host.
	internal static class Leaves {
		// A list that holds what was added during the current frame.
		internal static List<T> ThisFrame<T>(ref int frame, ref List<T> list) {
			if (list == null || frame != Time.frameCount) { frame = Time.frameCount; list = new List<T>(); }
			return list;
		}
		internal static void Reset() {
			Application.openedURLs.Clear();
			Application.quitRequested = false;
			AndroidJavaObject.startedActivities.Clear();
			Social.Active = new SocialPlatforms.Local();
			GUI.color = Gizmos.color = Color.white;
			Screen.width = 720;
			Screen.height = 1280;
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent {
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}
}

namespace UnityEngine.UI { internal class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal class NamespaceMarker { } }
