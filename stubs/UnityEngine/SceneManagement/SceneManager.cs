// Stand-in for the Unity engine: scenes. Loading destroys what DontDestroyOnLoad did not keep, renames the
// active scene and raises sceneLoaded, where the host puts the scene's objects in.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		internal static Scene activeScene;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return activeScene; }
		public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestLoad(sceneName); }
		internal static void RaiseLoaded() { sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single); }
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine {
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
