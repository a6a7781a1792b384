/*
 * Sets a Transform's local rotation from three Euler angles in degrees.
 */
using UnityEngine;

public static class TransformExtensions {

	public static void SetLocalEulerAngles (this Transform transform, float x, float y, float z) {
		transform.localRotation = Quaternion.Euler (x, y, z);
	}
}
