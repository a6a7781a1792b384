using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.CoreGameKit;

/// <summary>
/// The start: does Unity's part. It loads startScene, taps Start and level 1, then flies level 1 with the
/// mouse as a player would (bomb button, picking supplies up, staying under the enemies) until the game is
/// back in the menu, playing it again when it can't down the boss. Each line tells what the scripts did, read from the objects.
/// </summary>
public static class Program
{
	static void Say(string line) { Console.WriteLine("[" + Time.time.ToString("0.00") + "s] " + line); }
	static int Var(string name) { return WorldVariableTracker.GetWorldVariable(name).CurrentIntValue; }

	public static int Main()
	{
		Scenes.Register();
		SceneManager.sceneLoaded += (scene, mode) => Say("scene loaded: " + scene.name);
		SceneManager.LoadScene("startScene");
		EngineHost.Step(2);
		var menu = UnityEngine.Object.FindObjectOfType<MainSceneBtn>();
		Say("menu: stage 2 open = " + !menu.stageLock[1].activeSelf);
		menu.startBtnClicked();
		Say("menu page: " + GameDataManager.Instance.getUIPageList().Last());
		menu.levelButtonClicked("1");
		EnterLevel1();
		// A player who can't down the boss pauses and plays the level again, three tries at most.
		for (int tries = 1; Play() && tries < 3; tries++)
		{
			Say("no laser for the boss: PlayAgain");
			var guc = UnityEngine.Object.FindObjectOfType<GameUIController>();
			guc.pauseGame();
			for (int i = 0; i < 10 && !guc.PausePanel.gameObject.activeSelf; i++) EngineHost.Step();
			guc.PlayAgain();
			EnterLevel1();
		}
		if (SceneManager.GetActiveScene().name != "startScene") { Say("the level did not end"); return 1; }
		EngineHost.Step(2);
		menu = UnityEngine.Object.FindObjectOfType<MainSceneBtn>();
		Say("back in the menu: unlocked stage " + GameDataManager.Instance.getUnLockStage() + ", stage 2 open = " + !menu.stageLock[1].activeSelf
			+ ", best score of level 1 = " + GameDataManager.Instance.getLevelScoreLeaderboard()[0][1]);
		return 0;
	}

	static void EnterLevel1()
	{
		for (int i = 0; i < 10 && SceneManager.GetActiveScene().name == "level1"; i++) EngineHost.Step();
		for (int i = 0; i < 10 && SceneManager.GetActiveScene().name != "level1"; i++) EngineHost.Step();
	}

	/// <summary>Plays level1 until it ends; true when the boss is up with no laser and no supply on the way.</summary>
	static bool Play()
	{
		var player = GameObject.FindGameObjectWithTag("PlayerParent");
		var pbc = player.GetComponentInChildren<PlayerBulletController>();
		var guc = UnityEngine.Object.FindObjectOfType<GameUIController>();
		var gc = UnityEngine.Object.FindObjectOfType<GameController>();
		var level = UnityEngine.Object.FindObjectOfType<LevelSettings>();
		var waveIndex = typeof(LevelSettings).GetField("waveIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		int wave = -1, score = 0, lives = Var("PlayerLife");
		string weapon = "";
		BossState? stage = null;
		bool pressed = false, won = false, bonusShown = false;
		var enemies = new HashSet<Transform>();
		Say("lives " + lives + ", score " + score);
		for (int frame = 0; frame < 60 * 300 && SceneManager.GetActiveScene().name == "level1"; frame++)
		{
			var cam = Camera.main;
			var live = PoolBoss.Instance.poolItems.Where(p => p.categoryName == "Enemy").SelectMany(p => PoolBoss.PoolItemInfoByName(p.prefabTransform.name).SpawnedClones).ToList();
			if (GameDataManager.Instance.getGameState() == GameState.Active && pbc.bulletType != Bullet_type.laser
				&& live.Any(e => e.name == "Boss" && e.GetComponent<Killable>().currentHitPoints > 0)
				&& !live.Any(e => e.name == "SupplyPlane") && !UnityEngine.Object.FindObjectsOfType<SupplyController>().Any()) return true;
			if (GameDataManager.Instance.getGameState() == GameState.Active && player.activeSelf)
			{
				// The finger goes to a supply in reach, else under the nearest enemy, keeping to the lower screen.
				var supply = UnityEngine.Object.FindObjectsOfType<SupplyController>().FirstOrDefault(s => s.transform.position.z > -5);
				var aim = supply != null ? supply.transform.position
					: new Vector3(live.Select(e => e.position.x).DefaultIfEmpty(0).OrderBy(x => Mathf.Abs(x - player.transform.position.x)).First(), 0, 6);
				EngineHost.SetMouse(true, cam.WorldToScreenPoint(pressed ? aim : player.transform.position));
				pressed = true;
				if (supply != null && Vector3.Distance(supply.transform.position, player.transform.position) < 1f)
				{
					supply.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
					Say("supply picked up: " + supply.name + " (supplies " + Var("supplycount") + ")");
				}
				// The bomb button, once the supply plane is low enough for its supply to be reached.
				if (gc.boomList.Count > 0 && live.Any(e => e.name == "SupplyPlane" && e.position.z > -3))
				{
					Say("bomb button (" + live.Count + " enemies on the way)");
					guc.ButtonBoom();
				}
			}
			EngineHost.Step();
			if (SceneManager.GetActiveScene().name != "level1") break;
			// A destroyed enemy adds its points to Score; its copy may be spawned again in the same frame.
			var gone = live.Where(e => !e.gameObject.activeSelf).ToList();
			if (Var("Score") != score && !won) Say("enemies destroyed: " + string.Join(", ", gone.Where(e => e.GetComponent<Killable>().currentHitPoints <= 0).Select(e => e.name)) + " -> score " + (score = Var("Score")));
			foreach (var e in gone.Where(e => e.GetComponent<Killable>().currentHitPoints > 0)) Say("enemy left: " + e.name);
			enemies.ExceptWith(gone);
			int w = (int)waveIndex.GetValue(level);
			if (w != wave && w < level.waves.Count) Say("wave " + (wave = w) + " started");
			foreach (var e in live.Where(e => e.gameObject.activeSelf && enemies.Add(e))) Say("enemy appeared: " + e.name);
			var boss = live.FirstOrDefault(e => e.name == "Boss")?.GetComponent<EnemyDefinition>();
			if (boss != null && boss.bossState != stage) Say("boss stage: " + (stage = boss.bossState));
			string w2 = pbc.bulletType + " level " + pbc.bulletLevel;
			if (pbc.isShotting && w2 != weapon) Say("weapon: " + (weapon = w2));
			if (Var("PlayerLife") != lives) Say("lives " + (lives = Var("PlayerLife")));
			if (!won && GameDataManager.Instance.getGameState() == GameState.Finally) { won = true; Say("level won, score " + Var("Score")); }
			if (!bonusShown && guc.winPanelItem[3].activeSelf) { bonusShown = true; Say("win panel: bonus " + guc.bonusLabel.text + " (lives " + guc.lifeLabel.text + ", bombs " + guc.boomLabel.text + ", supplies " + guc.bulletLabel.text + ")"); }
			if (bonusShown && !guc.winPanel.gameObject.activeSelf && score != Var("Score")) Say("bonus counted in: score " + (score = Var("Score")) + ", the plane flies off");
		}
		return false;
	}
}
