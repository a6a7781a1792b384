/*
 * Plays whole levels through EngineHost and checks how they end and what the in-game controls do:
 * winning, dying and reviving, pausing, ads, bombs, waves, the heads-up display and small effects.
 * A test starts a level with Play, which sets GameDataManager's current level and loads the scene.
 * It then presses GameUIController buttons, kills the player or ends the game through
 * LevelSettings, and advances frames with Step or Until. State lives in shared singletons and
 * world variables: GameDataManager for game state, unlocks, leaderboards and back-to-menu status,
 * world variables for Score, PlayerLife and supplycount, and the ad and play-games managers, whose
 * recorded calls the asserts read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using GoogleMobileAds.Api;
using GooglePlayGames;
using ParticlePlayground;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class WinLoseTests : EngineTest
{
	/// <summary>
	/// These shorthands look the live state up on each call, so after a scene load Ui and Ad find
	/// the new level's objects; tests that hold a copy in a local re-read it after loads.
	/// </summary>
	static GameDataManager Data => GameDataManager.Instance;
	static InGameWorldVariable V(string name) => WorldVariableTracker.GetWorldVariable(name);
	static GameUIController Ui => Find<GameUIController>();
	static InterstitialAd Ad => MobileAdsManager.Instance.interstitial;
	static string Scene => SceneManager.GetActiveScene().name;
	static bool On(Component c) => c.gameObject.activeSelf;
	/// <summary>
	/// Compares vectors with a 0.01 tolerance and reports both values on failure.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 0.01f, want + " != " + got);
	/// <summary>
	/// Returns the transforms currently spawned from the named pool item, that is the live enemies
	/// or satellites.
	/// </summary>
	static List<Transform> Live(string item) => PoolBoss.PoolItemInfoByName(item).SpawnedClones;
	// The menu picks the level (with ads: through startScene, whose MobileAdsManager stays); 2 s in, the player is Active and no longer spawn-invincible.
	static void Play(int level, bool ads = false, int frames = 127)
	{
		if (ads) Load("startScene");
		Data.setCurrentLevel(level.ToString());
		Load("level" + level, frames);
	}
	/// <summary>
	/// One point of damage is enough to destroy the player in these levels.
	/// </summary>
	static void Kill() => Data.getPlayerInstance().GetComponent<Killable>().TakeDamage(1);
	/// <summary>
	/// Steps single frames until done holds or max frames pass, then asserts done, so a timeout
	/// fails the test instead of looping.
	/// </summary>
	static void Until(Func<bool> done, int max = 1500) { for (int i = 0; i < max && !done(); i++) EngineHost.Step(); Assert.True(done()); }
	/// <summary>
	/// Returns the progress map that records each achievement id reported while signed in; tests
	/// read or clear it after the game reports.
	/// </summary>
	static Dictionary<string, double> SignIn() { PlayGamesPlatform.Activate(); Social.localUser.Authenticate(ok => { }); return PlayGamesPlatform.Instance.progress; }

	[Fact] // the bonus drain steps too (10000 above 100000, 1000 above 10000, 100 above 1000, else 10)
	public void WinningUnlocksCountsTheBonusStoresTheScoreAndLeaves()
	{
		Play(1);
		var ui = Ui; var p = Data.getPlayerInstance(); var map = Find<MapScroller>().transform;
		V("Score").CurrentIntValue = 1000;
		V("supplycount").CurrentIntValue = 1000;
		// EndGame(true) sets the state to Finally at once; over the next 62 frames the map stays
		// where it was, stage 1 unlocks and the player turns invincible.
		LevelSettings.EndGame(true);
		Assert.Equal(GameState.Finally, Data.getGameState());
		var z = map.position;
		EngineHost.Step(62);
		Near(z, map.position);
		Assert.Equal(1, Data.getUnLockStage());
		Assert.True(p.GetComponent<Killable>().isInvincible);
		// By the time the win panel shows, the player sits at (0, 0, 2), and the score 1000 is
		// stored with supplycount 1000 as the level's entry.
		Until(() => On(ui.winPanel));
		Near(new Vector3(0, 0, 2), p.transform.position);
		Assert.Equal(new[] { 1000, 1000 }, Data.getLevelScoreLeaderboard()[0]);
		Assert.Equal(1000, Data.getScoreLeaderboard()[0]);
		// The bonus label is the sum of the three above: 3000 + 500 + 100000 = 103500.
		Until(() => ui.winPanelItem[3].activeSelf);
		Assert.Equal(new[] { "3000", "500", "100000", "103500" }, new[] { ui.lifeLabel, ui.boomLabel, ui.bulletLabel, ui.bonusLabel }.Select(l => l.text));
		var steps = new List<int>();
		int score = 1000;
		// Records each frame's change of Score until the panel closes. Draining 103500: one 10000
		// step leaves 93500, 84 steps of 1000 leave 9500, 85 steps of 100 leave 1000, which is not
		// above 1000, so 100 steps of 10 empty it; 1000 + 103500 = 104500.
		Until(() => { int now = V("Score").CurrentIntValue; if (now != score) steps.Add(now - score); score = now; return !On(ui.winPanel); });
		Assert.Equal(new[] { "10000x1", "1000x84", "100x85", "10x100" }, steps.GroupBy(s => s).Select(g => g.Key + "x" + g.Count()));
		Assert.Equal(104500, score);
		Assert.Equal("104500", ui.ScoreLabel.text);
		float pz = 0;
		// The player's last z before the menu loads is -20, so it has flown out before the scene
		// changes; the menu then holds winback and level1 as the ad level.
		Until(() => { if (p) pz = p.transform.position.z; return Scene == "startScene"; });
		Assert.Equal(-20, pz, 2);
		Assert.Equal(GameBackToMenu.winback, Data.getBackToMenuStatus());
		Assert.Equal("level1", Data.getLoadADLevel());
	}

	[Fact] // rules of a win: the unlock rises by one only past it; one-life and no-destroy achievements (signed in); no pause once Finally
	public void WinRules()
	{
		// Signing in first is what lets the achievement ids be recorded.
		var got = SignIn();
		Data.setUnLockStage(3);
		Play(2);
		V("PlayerLife").CurrentIntValue = 1;
		LevelSettings.EndGame(true);
		// Pausing after the win does nothing: no panel shows and time keeps running.
		Ui.pauseGame();
		Assert.False(On(Ui.PausePanel));
		Assert.Equal(1, Time.timeScale);
		EngineHost.Step(62);
		// Winning level 2 with 3 already unlocked leaves the unlock at 3, and one life left with
		// no death earns the two extra achievements.
		Assert.Equal(3, Data.getUnLockStage());
		Assert.Contains("ACHIEVEMENT_ID_COMPLETE_STAGE_2", got.Keys);
		Assert.Contains("ACHIEVEMENT_ID_STAGE_LEFT_ONE_LIFE", got.Keys);
		Assert.Contains("ACHIEVEMENT_ID_STAGE_2_WITHOUT_DESTROY", got.Keys);
		got.Clear();
		Play(5);
		// Level 5 after a death, with the declined revive costing a life, moves the unlock from 3
		// to 4, one step rather than to 5, and earns only the completion achievement.
		Kill();
		Ui.cancleVideoAd();
		LevelSettings.EndGame(true);
		EngineHost.Step(62);
		Assert.Equal(4, Data.getUnLockStage());
		Assert.Contains("ACHIEVEMENT_ID_COMPLETE_STAGE_5", got.Keys);
		Assert.DoesNotContain("ACHIEVEMENT_ID_STAGE_LEFT_ONE_LIFE", got.Keys);
		Assert.DoesNotContain("ACHIEVEMENT_ID_STAGE_5_WITHOUT_DESTROY", got.Keys);
	}

	[Fact]
	public void DyingOffersTheReviveThenLivesRunOutToTheLosePanel()
	{
		Play(1, true);
		var ui = Ui; var p = Data.getPlayerInstance(); var gc = Find<GameController>();
		// The first death freezes time and offers the rewarded video instead of taking a life.
		Kill();
		Assert.True(gc.isDestroyed);
		Assert.False(p.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(ui.VideoAdRewardPanel.activeSelf);
		// A completed video closes the offer and restores time; the player reappears between 55
		// and 62 frames later, about 1 s, at (0, 0, 8) and invincible.
		ui.watchVideoAd();
		Assert.Contains("rewardedVideoZone", Advertisement.shownPlacements);
		Assert.False(ui.VideoAdRewardPanel.activeSelf);
		Assert.Equal(1, Time.timeScale);
		EngineHost.Step(55);
		Assert.False(p.activeSelf);
		EngineHost.Step(7);
		Assert.True(p.activeSelf);
		Near(new Vector3(0, 0, 8), p.transform.position);
		Assert.True(p.GetComponent<Killable>().isInvincible);
		// With the revive used, each further death costs a life, 3 to 2, 1 and 0, with no new
		// offer; the 190 frames between kills outlast the spawn invincibility.
		for (int lives = 2; lives >= 0; lives--)
		{
			EngineHost.Step(190);
			V("Score").CurrentIntValue = 800;
			Kill();
			Assert.Equal(lives, V("PlayerLife").CurrentIntValue);
			Assert.False(ui.VideoAdRewardPanel.activeSelf);
		}
		// Losing the last life freezes time and stores the score 800 at once; the lose panel shows
		// it two frames later.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(800, Data.getLevelScoreLeaderboard()[0][0]);
		EngineHost.Step(2);
		Assert.True(On(ui.losePanel));
		Assert.Equal("800", ui.loseScoreLable.text);
		Assert.False(p.activeSelf);
		// PlayAgain goes through the AsyncLoadScenes scene and is back in level1 within 10 frames
		// with time running.
		ui.PlayAgain();
		Assert.Equal("AsyncLoadScenes", Scene);
		Until(() => Scene == "level1", 10);
		Assert.Equal(1, Time.timeScale);
		// loseExit returns to the menu marked loseback; from a freshly loaded level, openHighScore
		// opens the menu's score panel.
		Ui.loseExit();
		EngineHost.Step(2);
		Assert.Equal("startScene", Scene);
		Assert.Equal(GameBackToMenu.loseback, Data.getBackToMenuStatus());
		Load("level1");
		Ui.openHighScore();
		EngineHost.Step(2);
		Assert.True(Find<MainSceneBtn>().ScorePanel.activeSelf);
	}

	[Fact] // rule: declining, skipping or failing the video costs a life and respawns after 1 s; no video ready revives anyway
	public void EveryWayOutOfTheReviveOffer()
	{
		// Each case pairs a way of leaving the offer with the lives left out of 3: declining, a
		// skipped video or a failed one costs one, while an ad service that isn't initialised
		// revives for free. In every case the panel closes, time resumes and the player is back
		// within 62 frames.
		foreach (var (decline, lives) in new (Action<GameUIController>, int)[] {
			(ui => ui.cancleVideoAd(), 2),
			(ui => { Advertisement.nextResult = ShowResult.Skipped; ui.watchVideoAd(); }, 2),
			(ui => { Advertisement.nextResult = ShowResult.Failed; ui.watchVideoAd(); }, 2),
			(ui => { Advertisement.isInitialized = false; ui.watchVideoAd(); }, 3) })
		{
			Play(1, true);
			Kill();
			decline(Ui);
			Assert.Equal(lives, V("PlayerLife").CurrentIntValue);
			Assert.False(Ui.VideoAdRewardPanel.activeSelf);
			Assert.Equal(1, Time.timeScale);
			EngineHost.Step(62);
			Assert.True(Data.getPlayerInstance().activeSelf);
		}
	}

	[Fact]
	public void PauseResumeSoundMusicSettingsAndExit()
	{
		var got = SignIn();
		Play(1, true);
		var ui = Ui; var ad = Ad;
		V("Score").CurrentIntValue = 700;
		// Escape pauses within two frames and freezes time; in level1 it also shows the
		// interstitial once along with the pause panel.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step(2);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, ad.shownCount);
		Assert.True(On(ui.PausePanel));
		ui.resumeGame();
		Assert.Equal(1, Time.timeScale);
		Assert.False(On(ui.PausePanel));
		// Sound off mutes the fx bus and the button group and swaps the button to its off image;
		// sound on unmutes everything. Music off clears the playlist clip, and music on restores
		// the level playlist.
		ui.SoundOffButton();
		Assert.True(ui.soundbutton[1].activeSelf && !ui.soundbutton[0].activeSelf && !Data.getSoundStatus());
		Assert.Contains("fx", MasterAudio.mutedBuses);
		Assert.Contains("button", MasterAudio.mutedGroups);
		ui.SoundOnButton();
		Assert.True(ui.soundbutton[0].activeSelf && Data.getSoundStatus());
		Assert.Empty(MasterAudio.mutedBuses.Concat(MasterAudio.mutedGroups));
		ui.MusicOffButton();
		Assert.True(ui.musicbutton[1].activeSelf && !Data.getMusicStatus());
		Assert.Null(MasterAudio.playlistClip);
		ui.MusicOnButton();
		Assert.True(ui.musicbutton[0].activeSelf && Data.getMusicStatus());
		Assert.Equal("level", MasterAudio.playlistClip);
		ui.openSettingPanel();
		Assert.True(ui.settingPanel.activeSelf);
		ui.closeSettingPanel();
		Assert.False(ui.settingPanel.activeSelf);
		// Exit ends the game as Finally, stores the score 700 and reports the kill achievement;
		// the interstitial read again has not been shown, and the menu loads next frame marked
		// exitback.
		ui.ExitButton();
		Assert.Equal(GameState.Finally, Data.getGameState());
		Assert.Equal(700, Data.getLevelScoreLeaderboard()[0][0]);
		Assert.Contains("ACHIEVEMENT_ID_KILL_ENEMIES", got.Keys);
		Assert.Equal(0, Ad.shownCount);
		EngineHost.Step();
		Assert.Equal("startScene", Scene);
		Assert.Equal(GameBackToMenu.exitback, Data.getBackToMenuStatus());
	}

	[Fact] // rule: each level starts Ready: after a win, Escape pauses the next level chosen in the menu at once; PlayAgain holds the plane until it starts
	public void TheNextLevelStartsReadyAndPausesFromItsFirstSecond()
	{
		// Here the menu's level buttons load each level, not Play.
		Load("startScene");
		Find<MainSceneBtn>().levelButtonClicked("1");
		Until(() => Scene == "level1", 10);
		EngineHost.Step(127);
		LevelSettings.EndGame(true);
		Until(() => Scene == "startScene");
		EngineHost.Step(2);
		Find<MainSceneBtn>().levelButtonClicked("2");
		Until(() => Scene == "level2", 10);
		// Half a second into level2, reached after a win, each Escape press pauses at once.
		EngineHost.Step(30);
		var ui = Ui;
		for (int i = 0; i < 2; i++)
		{
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Step();
			EngineHost.ReleaseKey(KeyCode.Escape);
			Assert.True(On(ui.PausePanel));
			ui.resumeGame();
		}
		// PlayAgain from the pause reloads level2 in Ready, and it turns Active only after 125
		// frames, so the plane is held until then.
		ui.pauseGame();
		ui.PlayAgain();
		Until(() => Scene == "level2", 10);
		Assert.Equal(GameState.Ready, Data.getGameState());
		EngineHost.Step(125);
		Assert.Equal(GameState.Active, Data.getGameState());
	}

	[Fact] // rule: interstitials: none on pause in even levels, one on leaving an even level (level8 goes on to level9), once per level load
	public void OneInterstitialPerLevel()
	{
		Play(8, true);
		var ui = Ui; var ad = Ad;
		// Level 8 is even, so pausing shows the panel without an ad; ScreenChange shows the one
		// interstitial and moves on to level9 within 5 frames.
		ui.pauseGame();
		Assert.True(On(ui.PausePanel));
		ui.resumeGame();
		ui.ScreenChange();
		Assert.Equal(1, ad.shownCount);
		Assert.Equal("level8", Scene);
		Until(() => Scene == "level9", 5);
		ui = Ui; ad = Ad;
		// In odd level9 the first pause shows the ad, and the panel appears only on the next
		// frame; after resuming, the interstitial read again is not shown on a second pause, which
		// opens the panel at once.
		ui.pauseGame();
		Assert.False(On(ui.PausePanel));
		Assert.Equal(1, ad.shownCount);
		EngineHost.Step();
		Assert.True(On(ui.PausePanel));
		ui.resumeGame();
		ad = Ad;
		ui.pauseGame();
		Assert.True(On(ui.PausePanel));
		Assert.Equal(0, ad.shownCount);
	}

	[Fact]
	public void BombHitsEveryEnemyAndASupplyRefillsTheSlot()
	{
		Play(1);
		var ui = Ui; var gc = Find<GameController>();
		// Level 1 starts with three live enemies across both pools.
		var foes = new[] { "SmallPlane", "SupplyPlane" }.SelectMany(Live).ToList();
		Assert.Equal(3, foes.Count);
		// The bomb spends the one held bomb, hides its slot and deactivates every live enemy, and
		// their values bring Score to 400.
		ui.ButtonBoom();
		Assert.Empty(gc.boomList);
		Assert.False(On(ui.boomSlot[0]));
		Assert.DoesNotContain(foes, On);
		Assert.Equal(400, V("Score").CurrentIntValue);
		// A bomb supply touched by the player's collider adds a kind-1 bomb and shows slot 0 with
		// the missleb sprite.
		PoolBoss.SpawnInPool(Scenes.BombSupply.transform, Vector3.zero, Quaternion.identity).SendMessage("OnTriggerEnter", Data.getPlayerInstance().GetComponent<Collider>());
		Assert.Equal(new[] { 1 }, gc.boomList);
		Assert.True(On(ui.boomSlot[0]));
		Assert.Equal("missleb", ui.boomSlot[0].spriteName);
	}

	[Fact] // rule: no bomb before the level is Active, while paused; slots show kind 1 / 2 and hold no more than their count
	public void BombRules()
	{
		// Only 2 frames in, the level is still Ready, so the first press is ignored; 125 frames
		// later it is Active, but a press while paused still leaves the single bomb.
		Play(1, false, 2);
		var ui = Ui; var gc = Find<GameController>();
		ui.ButtonBoom();
		EngineHost.Step(125);
		ui.pauseGame();
		ui.ButtonBoom();
		Assert.Single(gc.boomList);
		ui.resumeGame();
		ui.ButtonBoom();
		Assert.Empty(gc.boomList);
		// Adding 2, 1, 1 to the empty list keeps [2, 1]: the third is dropped once both slots are
		// full, and each slot shows its kind's sprite.
		foreach (var kind in new[] { 2, 1, 1 }) gc.AddBoomToList(kind);
		Assert.Equal(new[] { 2, 1 }, gc.boomList);
		Assert.Equal(new[] { "missleb1", "missleb" }, ui.boomSlot.Select(s => s.spriteName));
		Assert.All(ui.boomSlot, s => Assert.True(On(s)));
	}

	[Fact]
	public void SecondWaveDropsSatellitesThatFallAndDespawn()
	{
		Play(1);
		Assert.Empty(Live("Satellite"));
		// Starting the second wave, index 1, drops nothing for 118 frames; by 121 there are one to
		// three satellites with z between -13 and -11.
		Find<LevelWaveListener>().WaveStarted(Find<LevelSettings>().waves[1]);
		EngineHost.Step(118);
		Assert.Empty(Live("Satellite"));
		EngineHost.Step(3);
		var sats = Live("Satellite");
		Assert.InRange(sats.Count, 1, 3);
		Assert.All(sats, s => Assert.InRange(s.position.z, -13f, -11f));
		var z = sats[0].position.z;
		// They fall along +z by 2 in half a second, and the last position before the first one
		// despawns is about -6.
		EngineHost.Step(30);
		Assert.Equal(z + 2, sats[0].position.z, 1);
		Until(() => { if (sats[0].gameObject.activeSelf) z = sats[0].position.z; return Live("Satellite").Count == 0; }, 150);
		Assert.Equal(-6, z, 1);
	}

	[Fact]
	public void HeadsUpDisplay()
	{
		Play(1);
		var ui = Ui; var fps = Find<ShowFPS>().FPSLabel; var pk = Data.getPlayerInstance().GetComponent<Killable>();
		// Killing a small plane puts 100 on the score label, and a declined revive leaves two of
		// the three life icons shown.
		Live("SmallPlane")[0].GetComponent<Killable>().TakeDamage(100);
		Assert.Equal("100", ui.ScoreLabel.text);
		Kill();
		ui.cancleVideoAd();
		Assert.Equal(new[] { true, true, false }, ui.PlayerLifeGroup.Select(On));
		// At 60 fps the FPS label reads 60 in green; at 20 fps it reads 20 in yellow, and at 8 fps
		// it turns red.
		Assert.Equal(60, float.Parse(fps.text), 1);
		Assert.True(fps.color == Color.green);
		// The finally block puts FrameTime back to 1/60 even when an assert fails, so later steps
		// and tests run at 60 fps again.
		try
		{
			EngineHost.FrameTime = 1 / 20f;
			EngineHost.Step(25);
			Assert.Equal(20, float.Parse(fps.text), 1);
			Assert.True(fps.color == Color.yellow);
			EngineHost.FrameTime = 1 / 8f;
			EngineHost.Step(12);
			Assert.True(fps.color == Color.red);
		}
		finally { EngineHost.FrameTime = 1 / 60f; }
		// A 10-frame pause between steady frames doesn't spoil the reading, which is 60 again
		// afterwards.
		EngineHost.Step(40);
		ui.pauseGame();
		EngineHost.Step(10);
		ui.resumeGame();
		EngineHost.Step(30);
		Assert.Equal(60, float.Parse(fps.text), 1);
		// The debug button toggles the player's invincibility and switches the label between F and
		// T.
		EngineHost.Step(150);
		Assert.Equal("F", ui.wudiUILable.text);
		ui.Debug_wudi();
		Assert.True(ui.wudiUILable.text == "T" && pk.isInvincible);
		ui.Debug_wudi();
		Assert.True(ui.wudiUILable.text == "F" && !pk.isInvincible);
		// Share posts the store text naming the current level, and rate opens the store page.
		ui.shareBtnClicked();
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.game.shooter ,I playing on level1", DeadMosquito.AndroidGoodies.AGShare.sharedTexts.Single());
		ui.rateBtnClicked();
		Assert.Contains("market://details?id=com.example.game.shooter", AndroidJavaObject.startedActivities.Single().ToString());
	}

	[Fact]
	public void Effects()
	{
		// Starts level 1 only 2 frames in and adds the effect objects to it.
		Play(1, false, 2);
		ParticleSystem thruster = null; Renderer btn = null; PlaygroundParticlesC sparks = null; Transform sway = null;
		var tex = new[] { new Texture(), new Texture(), new Texture() };
		EngineHost.Build(() => {
			thruster = Scenes.Add<ParticleSystem>("Thruster");
			btn = Scenes.Add<Renderer>("LaserBtn");
			btn.gameObject.AddComponent<LaserBtnChange>().laserbtn = tex;
			sparks = Scenes.Add<PlaygroundParticlesC>("Sparks");
			sparks.overflowOffset = new Vector3(1, 2, 3);
			sparks.gameObject.AddComponent<PlaygroundSineOverflow>();
			sway = Scenes.Add<PlaygroundSineRotation>("Sway").transform;
		});
		// emission is a struct view onto the system, so the copy em still reads and sets the live
		// enabled flag.
		var em = thruster.emission;
		em.enabled = false;
		// The animator builds its state's behaviour from the controller asset: fields first, then Awake.
		var burner = (AfterBurner)Activator.CreateInstance(typeof(AfterBurner), true);
		burner.ThrusterName = "Thruster";
		typeof(AfterBurner).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(burner, null);
		Assert.True(em.enabled);
		burner.OnStateEnter(null, default, 0);
		Assert.False(em.enabled);
		burner.OnStateExit(null, default, 0);
		Assert.True(em.enabled);

		var shown = new List<Texture>();
		// Over 23 sampled frames the button shows textures 0, 1, 2 and 0 again at frames 3, 9, 16
		// and 22, cycling through the three.
		for (int i = 0; i < 23; i++) { shown.Add(btn.material.mainTexture); EngineHost.Step(); }
		Assert.Equal(new[] { 0, 1, 2, 0 }, new[] { 3, 9, 16, 22 }.Select(i => Array.IndexOf(tex, shown[i])));
		float t = Time.time;
		// The overflow offset circles its base (1, 2, 3) at radius 0.1, using cos, sin and cos of
		// the current time.
		Near(new Vector3(1 + Mathf.Cos(t) * 0.1f, 2 + Mathf.Sin(t) * 0.1f, 3 + Mathf.Cos(t) * 0.1f), sparks.overflowOffset);
		// Each frame the sway turns about y by the cosine of the time, in degrees.
		var y = sway.eulerAngles.y;
		EngineHost.Step();
		Assert.Equal(y + Mathf.Cos(Time.time), sway.eulerAngles.y, 1);

		// A boss at z = -7 plays small explosions: within 40 frames three are active within 2
		// units of it on x and z, each with a smallexplode sound, and all are gone 120 frames
		// later.
		var boss = PoolBoss.SpawnInPool(Scenes.Boss.transform, new Vector3(0, 0, -7), Quaternion.identity);
		boss.GetComponent<BossExpoldeController>().playSmallExpolde();
		var pool = PathologicalGames.PoolManager.Pools["smallexploder"].transform;
		Func<List<Transform>> booms = () => pool.Cast<Transform>().Where(On).ToList();
		EngineHost.Step(40);
		Assert.Equal(3, booms().Count);
		Assert.All(booms(), b => Assert.True(Mathf.Abs(b.position.x) <= 2 && Mathf.Abs(b.position.z + 7) <= 2));
		Assert.Equal(3, MasterAudio.playedSounds.Count(s => s == "smallexplode"));
		EngineHost.Step(120);
		Assert.Empty(booms());
	}
}
