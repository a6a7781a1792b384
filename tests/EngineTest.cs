using UnityEngine;
using UnityEngine.Advertisements;
using DarkTonic.MasterAudio;
using GooglePlayGames;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time, each on a fresh world and fresh
// service records.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	static EngineTest() { Scenes.Register(); }

	protected EngineTest()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		MasterAudio.playedSounds.Clear();
		MasterAudio.mutedGroups.Clear();
		MasterAudio.mutedBuses.Clear();
		MasterAudio.playlistClip = null;
		Advertisement.isInitialized = false;
		Advertisement.nextResult = ShowResult.Finished;
		Advertisement.shownPlacements.Clear();
		PlayGamesPlatform.Instance = null;
		PlayGamesPlatform.failSignIn = false;
		Thinksquirrel.CShake.CameraShake.shakeCount = 0;
		DeadMosquito.AndroidGoodies.AGShare.sharedTexts.Clear();
		GoogleMobileAds.Api.BannerView.made.Clear();
	}

	/// <summary>Loads a scene as the game does and runs its first frames.</summary>
	protected static void Load(string scene, int frames = 2)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		EngineHost.Step(frames);
	}
	protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
}
