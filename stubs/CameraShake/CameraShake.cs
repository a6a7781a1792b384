// Stand-in for Camera Shake (Thinksquirrel.CShake.CameraShake): shakes are counted, the camera does not move.
using UnityEngine;

namespace Thinksquirrel.CShake {
	public class CameraShake : MonoBehaviour {
		public static int shakeCount;

		public void Shake() { shakeCount++; }
	}
}
