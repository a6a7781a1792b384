// Stand-in for the Unity engine: Camera, a perspective projection from its transform and the screen size.
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera")); } }

		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// The camera looks along its local +z; screen x and y are pixels, z the distance in front.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1f) * 0.5f * Screen.width, (p.y / (p.z * TanHalf) + 1f) * 0.5f * Screen.height, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			var p = new Vector3((2f * position.x / Screen.width - 1f) * TanHalf * Aspect * position.z, (2f * position.y / Screen.height - 1f) * TanHalf * position.z, position.z);
			return transform.position + transform.rotation * p;
		}
		internal bool Sees(Vector3 position) {
			var s = WorldToScreenPoint(position);
			return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}
}
