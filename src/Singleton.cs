using UnityEngine;

/// <summary>
/// One instance per run: the one in the scene, else one made on a new GameObject, kept across
/// scene loads. A second one that a scene brings destroys itself.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null) {
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
				DontDestroyOnLoad (instance.gameObject);
			}
			return instance;
		}
	}

	protected virtual void Awake () {
		if (instance == null) {
			instance = this as T;
			DontDestroyOnLoad (gameObject);
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}
}
