// Stand-in for Uni Bullet Hell (Ubh*): shot controllers only keep whether they shoot (bullets, their
// drawing and hits are not rebuilt); its timer and WaitForSeconds work.
using System.Collections;
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour {
	public float _StartOnAwakeDelay;
	public bool shooting;

	public void StartShotRoutine() { shooting = true; }
	public void StopShotRoutine() { shooting = false; }
}

public class UbhSingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	// The one in the scene, made on a new GameObject if there is none.
	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}

public class UbhTimer : UbhSingletonMonoBehavior<UbhTimer> {
	public float DeltaTime { get { return Time.deltaTime; } }
}

public static class UbhUtil {
	// Waits that many seconds of UbhTimer time, as Unity's WaitForSeconds does of game time.
	public static IEnumerator WaitForSeconds(float waitTime) {
		float elapsed = 0f;
		while (elapsed < waitTime) {
			yield return null;
			elapsed += UbhTimer.Instance.DeltaTime;
		}
	}
}
