using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The AsyncLoadScenes scene's script: loads "level" + the chosen level in the background.
/// </summary>
public class AsyncLoadScenes : MonoBehaviour {

	void Start () {
		SceneManager.LoadSceneAsync ("level" + Singleton<GameDataManager>.Instance.getCurrentLevel ());
	}
}
