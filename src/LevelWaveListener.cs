/*
 * Handles Core GameKit's level outcome and wave callbacks. Win freezes the game state, stops the
 * map scroller and submits achievements. Then, over 1.5 s, it stops and protects the player, may
 * unlock the next stage, flies the player to a fixed point, shows the win panel and saves scores.
 * Lose submits the collection achievements, sets time scale to 0, saves scores and shows the lose
 * panel. Each wave with sequencedWaveNumber above 0 drops satellites 2 s later when satellitefall
 * is set.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.CoreGameKit;
using DG.Tweening;

public class LevelWaveListener : LevelSettingsListener {

	public GameUIController guc;
	public MapScroller ms;
	public SatelliteFall satellitefall;


	[HideInInspector]
	public GameController gameController;
	private PlayerBulletController playerBulletController;
	private int currentLevel;
	private string currentLevelName;
	// Use this for initialization
	void Start () {
		// Later, the text after the fifth character of this scene name is parsed as the level
		// number. A name whose tail is "12" gives 12.
		currentLevelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
	}

	public override void Win() {

		StartCoroutine (WinAction ());
	}

	/// <summary>
	/// The one-life achievement needs PlayerLife to be exactly 1. The no-destroy achievement needs
	/// gameController.isDestroyed to be false.
	/// </summary>
	void submitAchievement(int currentlevel) {
		Singleton<SubmitAchievement>.Instance.submitKillEnemiesCount ();
		Singleton<SubmitAchievement>.Instance.submitCollectWeapon ();
		Singleton<SubmitAchievement>.Instance.submitCollectMissile ();
		Singleton<SubmitAchievement>.Instance.submitCollectBomb ();
		Singleton<SubmitAchievement>.Instance.submitComplateStage (currentlevel);
		int tmplife = WorldVariableTracker.GetWorldVariable ("PlayerLife").CurrentIntValue;
		if (tmplife == 1) {
			Singleton<SubmitAchievement>.Instance.submitCompleteOneStageLeftOneLife ();
		} 
		if (!gameController.isDestroyed) {
			Singleton<SubmitAchievement>.Instance.submitCompleteEachStageWithoutDestroy (currentlevel);
		}
	}

	IEnumerator WinAction() {


		Singleton<GameDataManager>.Instance.setGameState (GameState.Finally);
		ms.stopScroller ();
		// The level string is the one MainSceneBtn.levelButtonClicked stored.
		currentLevel = int.Parse (Singleton<GameDataManager>.Instance.getCurrentLevel ());
		submitAchievement (currentLevel);

		// After the delay the player is halted, made invincible and stops shooting before the
		// fly-out.
		yield return new WaitForSeconds (1.0f);
		GameObject player = Singleton<GameDataManager>.Instance.getPlayerInstance();
		player.GetComponent<Rigidbody>().velocity = Vector3.zero;
		player.GetComponentInChildren<Killable> ().isInvincible = true;
		playerBulletController = player.GetComponentInChildren<PlayerBulletController> ();
		playerBulletController.stopShoot ();

		if (Singleton<GameDataManager>.Instance.getCurrentLevel () != string.Empty) {
			// Unlocks one more stage only when a new frontier is beaten. With 2 unlocked, clearing
			// level 3 raises it to 3, and replaying level 1 leaves it at 2.
			if (currentLevel > Singleton<GameDataManager>.Instance.getUnLockStage ()) {
				Singleton<GameDataManager>.Instance.setUnLockStage (Singleton<GameDataManager>.Instance.getUnLockStage () + 1);
			}
		}


		yield return new WaitForSeconds (0.5f);
		// Speed-based, so the player's speed is used as units per second toward (0, 0, 2). The win
		// panel opens on arrival.
		player.transform.DOMove (new Vector3 (0f, 0f, 2f), player.GetComponent<PlayerController> ().speed, false)
			.SetEase (Ease.Linear)
			.SetSpeedBased (true)
			.OnComplete(() => {
				showWinPanel(player);
			});
			
	}

	void showWinPanel(GameObject player) {
		guc.showWinPanel (player);

		// Scores are saved only after the player reaches the end point.
		InGameWorldVariable curScore = WorldVariableTracker.GetWorldVariable("Score");
		Singleton<GameDataManager>.Instance.AddEveryLevelScore(int.Parse(currentLevelName.Substring(5)),curScore.CurrentIntValue);
		Singleton<GameDataManager>.Instance.setLevelScoreLeaderboard(currentLevelName,curScore.CurrentIntValue);
		Singleton<GameDataManager>.Instance.setScoreLeaderboard ();

	}

	public override void Lose() {
		currentLevel = int.Parse (Singleton<GameDataManager>.Instance.getCurrentLevel ());
		Singleton<SubmitAchievement>.Instance.submitKillEnemiesCount ();
		Singleton<SubmitAchievement>.Instance.submitCollectWeapon ();
		Singleton<SubmitAchievement>.Instance.submitCollectMissile ();
		Singleton<SubmitAchievement>.Instance.submitCollectBomb ();
		// Lose acts at once, with no delay as in Win, and pauses all scaled time, including scaled
		// tweens and WaitForSeconds.
		Time.timeScale = 0f;
		InGameWorldVariable curScore = WorldVariableTracker.GetWorldVariable("Score");
		Singleton<GameDataManager>.Instance.AddEveryLevelScore(int.Parse(currentLevelName.Substring(5)),curScore.CurrentIntValue);
		Singleton<GameDataManager>.Instance.setLevelScoreLeaderboard(currentLevelName,curScore.CurrentIntValue);
		Singleton<GameDataManager>.Instance.setScoreLeaderboard ();

		guc.showLosePanel ();
		ms.stopScroller ();
	}

	public override void WaveStarted(LevelWave levelWaveInfo) {
		if (satellitefall != null) {
			if (levelWaveInfo.sequencedWaveNumber > 0) {
				// The name-based Invoke counts 2 seconds of scaled time.
				Invoke ("CallSpawnSatelliteLater", 2.0f);
			}
		} 
	}

	public void CallSpawnSatelliteLater() {
		// The integer overload excludes the maximum, so rand is 1, 2 or 3.
		int rand = Random.Range (1, 4);
		satellitefall.StartSpawnSatellite (rand);

	}

}
