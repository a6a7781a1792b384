using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's memory. Saved values go through PlayerPrefs and outlive the run; the rest lasts
/// for the run (the object is kept across scene loads).
/// </summary>
public class GameDataManager : Singleton<GameDataManager> {

	// The score page has this many top-total labels (MainSceneBtn.scoresUILabel).
	public const int ScoreLeaderboardCount = 5;
	public const int LevelCount = 9;

	private GameState gameState = GameState.Ready;
	private string currentLevel = string.Empty;
	private GameObject playerInstance;
	private List<string> uiPageList = new List<string> ();
	private Dictionary<int, int> everyLevelScore = new Dictionary<int, int> ();
	// "level0" until a level is left: even, so no rate prompt.
	private string loadADLevel = "level0";
	private int adCount;
	private bool isAdShow;
	private bool canSupplyTopWeapon = true;
	// The top total this run holds, replaced by its latest total; -1 while it holds none.
	private int runTopTotal = -1;
	private GameBackToMenu backToMenuStatus = GameBackToMenu.NotDone;

	// Saved values

	public int getUnLockStage () { return PlayerPrefs.GetInt ("UnLockStage", 0); }
	public void setUnLockStage (int stage) { PlayerPrefs.SetInt ("UnLockStage", stage); }

	public bool getSoundStatus () { return PlayerPrefs.GetInt ("SoundStatus", 1) == 1; }
	public void setSoundStatus (bool on) { PlayerPrefs.SetInt ("SoundStatus", on ? 1 : 0); }

	public bool getMusicStatus () { return PlayerPrefs.GetInt ("MusicStatus", 1) == 1; }
	public void setMusicStatus (bool on) { PlayerPrefs.SetInt ("MusicStatus", on ? 1 : 0); }

	// 0 while the rate prompt may show.
	public int getShowRate () { return PlayerPrefs.GetInt ("ShowRate", 0); }
	public void setShowRate () { PlayerPrefs.SetInt ("ShowRate", 1); }

	// True for relative drag.
	public bool getCtrlType () { return PlayerPrefs.GetInt ("CtrlType", 0) == 1; }
	public void setCtrlType (bool relative) { PlayerPrefs.SetInt ("CtrlType", relative ? 1 : 0); }

	// The weapon a level starts with.
	public Bullet_type getBulletType () { return (Bullet_type)PlayerPrefs.GetInt ("BulletType", 0); }
	public int getBulletLevel () { return PlayerPrefs.GetInt ("BulletLevel", 0); }
	public Missle_type getMisslyType () { return (Missle_type)PlayerPrefs.GetInt ("MissleType", 0); }
	public int getMissleLevel () { return PlayerPrefs.GetInt ("MissleLevel", 0); }

	// Best totals, best first.
	public List<int> getScoreLeaderboard () {
		List<int> scores = new List<int> ();
		for (int i = 0; i < ScoreLeaderboardCount; i++) {
			scores.Add (PlayerPrefs.GetInt ("ScoreLeaderboard" + i, 0));
		}
		return scores;
	}

	public void setScoreLeaderboard () {
		List<int> scores = getScoreLeaderboard ();
		if (runTopTotal >= 0) {
			scores.Remove (runTopTotal);
		}
		int sum = getSumScore ();
		scores.Add (sum);
		scores.Sort ((a, b) => b.CompareTo (a));
		runTopTotal = scores.IndexOf (sum) < ScoreLeaderboardCount ? sum : -1;
		for (int i = 0; i < ScoreLeaderboardCount; i++) {
			PlayerPrefs.SetInt ("ScoreLeaderboard" + i, scores [i]);
		}
	}

	// One [last, best] per level, level 1 first.
	public List<List<int>> getLevelScoreLeaderboard () {
		List<List<int>> levels = new List<List<int>> ();
		for (int i = 1; i <= LevelCount; i++) {
			levels.Add (new List<int> { PlayerPrefs.GetInt ("level" + i + "Score", 0), PlayerPrefs.GetInt ("level" + i + "BestScore", 0) });
		}
		return levels;
	}

	public void setLevelScoreLeaderboard (string levelName, int score) {
		PlayerPrefs.SetInt (levelName + "Score", score);
		if (score > PlayerPrefs.GetInt (levelName + "BestScore", 0)) {
			PlayerPrefs.SetInt (levelName + "BestScore", score);
		}
	}

	// Counts the achievements report

	public void AddKillEnemiesCount () { addCount ("KillEnemiesCount"); }
	public void AddCollectWeaponCount () { addCount ("CollectWeaponCount"); }
	public void AddCollectMissileCount () { addCount ("CollectMissileCount"); }
	public void AddCollectBombCount () { addCount ("CollectBombCount"); }
	public int getKillEnemiesCount () { return PlayerPrefs.GetInt ("KillEnemiesCount", 0); }
	public int getCollectWeaponCount () { return PlayerPrefs.GetInt ("CollectWeaponCount", 0); }
	public int getCollectMissileCount () { return PlayerPrefs.GetInt ("CollectMissileCount", 0); }
	public int getCollectBombCount () { return PlayerPrefs.GetInt ("CollectBombCount", 0); }

	void addCount (string key) {
		PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key, 0) + 1);
	}

	// For the run

	public GameState getGameState () { return gameState; }
	public void setGameState (GameState state) { gameState = state; }

	// The chosen level as text, e.g. "3".
	public string getCurrentLevel () { return currentLevel; }
	public void setCurrentLevel (string level) { currentLevel = level; }

	public GameObject getPlayerInstance () { return playerInstance; }
	public void setPlayerInstance (GameObject player) { playerInstance = player; }

	// The menu's page stack: the last name is the page shown.
	public List<string> getUIPageList () { return uiPageList; }
	public void AddPageToList (string page) { uiPageList.Add (page); }
	public void RemoveLastPageFromList () { uiPageList.RemoveAt (uiPageList.Count - 1); }

	// This run's last score of each level.
	public void AddEveryLevelScore (int level, int score) { everyLevelScore [level] = score; }
	// Ends the run: the next run's total takes a top-total entry of its own.
	public void cleanEveryLevelScore () { everyLevelScore.Clear (); runTopTotal = -1; }

	public int getSumScore () {
		int sum = 0;
		foreach (int score in everyLevelScore.Values) {
			sum += score;
		}
		return sum;
	}

	// The scene name of the level last left.
	public string getLoadADLevel () { return loadADLevel; }
	public void setLoadADLevel (string sceneName) { loadADLevel = sceneName; }

	public void AddAdCount () { adCount++; }
	public bool getIsAdShow () { return isAdShow; }
	public void setIsAdShow () { isAdShow = true; }

	public bool getCanSupplyTopWeapon () { return canSupplyTopWeapon; }
	public void setCanSupplyTopWeapon (bool canSupply) { canSupplyTopWeapon = canSupply; }

	public GameBackToMenu getBackToMenuStatus () { return backToMenuStatus; }
	public void setBackToMenuStatus (GameBackToMenu status) { backToMenuStatus = status; }
}
