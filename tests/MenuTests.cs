/*
 * Drives the start menu and the ad manager through EngineHost. It covers page pushes and
 * Back/Escape, stage locks, saved sound and music settings, the score page, level loading, store
 * and share calls, the rate prompt, renaming, the more-app panels, Google Play Games sign-in, and
 * banner, interstitial and video ads. Menu loads startScene and returns its MainSceneBtn.
 * LoseLevel and ExitLevel play a level from a menu and return the new MainSceneBtn after coming
 * back, so they chain. GameDataManager.Instance keeps the page list, unlocked stage, sound status
 * and rate count across scene loads. Checks read recorded lists of started activities, opened
 * URLs, shared texts and shown placements.
 */
using System;
using System.Linq;
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using DeadMosquito.AndroidGoodies;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : EngineTest
{
	static GameDataManager Data => GameDataManager.Instance;
	/// <summary>
	/// The active scene's name shows whether a load has happened yet.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene().name;
	static MainSceneBtn Menu() { Load("startScene"); return Find<MainSceneBtn>(); }
	/// <summary>
	/// A step between press and release lets the key-down be seen in exactly one frame, so one call
	/// is one Escape.
	/// </summary>
	static void Escape() { EngineHost.PressKey(KeyCode.Escape); EngineHost.Step(); EngineHost.ReleaseKey(KeyCode.Escape); EngineHost.Step(); }
	/// <summary>
	/// Compares the last started activity with a VIEW intent for the given package's market page.
	/// </summary>
	static void AssertMarket(string package) { Assert.Equal("android.content.Intent(android.intent.action.VIEW, android.net.Uri.parse(market://details?id=" + package + "))", AndroidJavaObject.startedActivities.Last().ToString()); }
	/// <summary>
	/// One character per stage lock, X locked and o open: "oooXXXXXX" means the first three stages
	/// are open.
	/// </summary>
	static string Locks(MainSceneBtn m) { return string.Concat(m.stageLock.Select(s => s.activeSelf ? "X" : "o")); }

	[Fact]
	public void ButtonsPushPagesBackPopsAndTheTopPageComesBack()
	{
		var m = Menu();
		foreach (var (tap, page) in new (Action, GameObject)[] { (m.startBtnClicked, m.LevelPanel), (m.scoreBtnClicked, m.ScorePanel), (m.settingBtnClicked, m.SettingPanel),
			(m.globalBtnClicked, m.GlobalPanel), (m.renameBtnClicked, m.NamePanel), (m.ShowGoogleLeaderBoardPanel, m.GooglePlayLeaderBoardPanel) })
		{
			tap();
			Assert.True(page.activeSelf && !m.MainPanel.activeSelf);
			// The page list is a stack kept in GameDataManager, with the root first.
			Assert.Equal(new[] { "MainPanel", page.name }, Data.getUIPageList());
			Escape();
			Assert.True(!page.activeSelf && m.MainPanel.activeSelf && m.AdPanel.gameObject.activeSelf);
			// Escape pops back to the root and shows the ad panel.
			Assert.Single(Data.getUIPageList());
		}
		m.scoreBtnClicked();
		// The stack survives a reload, so the menu opens on the page that was on top.
		Assert.True(Menu().ScorePanel.activeSelf);
	}

	[Fact] // ad panel on the first return to the root only; at the root the more-app set, then the exit panel, which Escape closes
	public void BackRules()
	{
		var m = Menu();
		m.globalBtnClicked(); m.renameBtnClicked();
		m.backToPreviousPage();
		// Going back from two pages deep stops short of the root, so no ad is shown yet.
		Assert.False(m.AdPanel.gameObject.activeSelf);
		m.backToPreviousPage();
		Assert.True(m.AdPanel.gameObject.activeSelf);
		m.AdPanel.gameObject.SetActive(false);
		m.settingBtnClicked(); m.backToPreviousPage();
		// A later return to the root shows no ad.
		Assert.False(m.AdPanel.gameObject.activeSelf);
		Escape();
		Assert.True(m.MoreAppSet.activeSelf && m.MainPanel.activeSelf && !m.ExitPanel.activeSelf);
		Escape();
		EngineHost.Step(40);
		// The second Escape slides the more-app set away to y = −1000 over the 40 frames.
		Assert.Equal(-1000, m.MoreAppSet.transform.localPosition.y);
		Assert.True(m.MainPanel.activeSelf && !m.ExitPanel.activeSelf);
		Escape();
		Assert.True(m.ExitPanel.activeSelf && !m.MainPanel.activeSelf);
		Escape();
		Assert.True(m.MainPanel.activeSelf && !m.ExitPanel.activeSelf && !m.AdPanel.gameObject.activeSelf);
		m.backToPreviousPage();
		// Back at the root opens the exit panel and does not quit; only ExitGame asks the
		// application to quit.
		Assert.True(m.ExitPanel.activeSelf && !Application.quitRequested);
		m.ExitGame();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void StagesOpenUpToTheUnlockedStageOrAllInDebug()
	{
		// By default only the first of nine stages is open.
		Assert.Equal("oXXXXXXXX", Locks(Menu()));
		Data.setUnLockStage(2);
		// The unlocked stage is zero-based: 2 opens three stages.
		Assert.Equal("oooXXXXXX", Locks(Menu()));
		Data.setUnLockStage(0);
		SceneManager.LoadScene("startScene");
		// isDebug is set after the load and before the first step, so Start already sees it and
		// opens every stage even with stage 0 unlocked.
		Find<MainSceneBtn>().isDebug = true;
		EngineHost.Step();
		Assert.Equal("ooooooooo", Locks(Find<MainSceneBtn>()));
	}

	[Fact]
	public void SoundAndMusicButtonsAndTheSavedSetting()
	{
		var m = Menu();
		Assert.Equal("menu", MasterAudio.playlistClip);
		m.SoundOffButton(); m.MusicOffButton();
		Assert.True(!m.soundbutton[0].activeSelf && m.soundbutton[1].activeSelf && !m.musicbutton[0].activeSelf && m.musicbutton[1].activeSelf);
		Assert.False(Data.getSoundStatus() || Data.getMusicStatus());
		// Sound off mutes the "button" group, and music off stops the playlist.
		Assert.Equal(new[] { "button" }, MasterAudio.mutedGroups);
		Assert.Null(MasterAudio.playlistClip);
		// The record is cleared so the next asserts prove the saved status is applied again on
		// load.
		MasterAudio.mutedGroups.Clear();
		m = Menu();
		Assert.True(!m.soundbutton[0].activeSelf && m.soundbutton[1].activeSelf && !m.musicbutton[0].activeSelf && m.musicbutton[1].activeSelf);
		Assert.Equal(new[] { "button" }, MasterAudio.mutedGroups);
		Assert.Null(MasterAudio.playlistClip);
		Load("level1");
		// In a level the same saved status mutes the "fx" bus and shows the level's sound-off
		// button.
		Assert.True(MasterAudio.mutedBuses.Contains("fx") && Find<GameUIController>().soundbutton[1].activeSelf && MasterAudio.playlistClip == null);
		m = Menu();
		m.SoundOnButton(); m.MusicOnButton();
		Assert.True(m.soundbutton[0].activeSelf && !m.soundbutton[1].activeSelf && m.musicbutton[0].activeSelf && !m.musicbutton[1].activeSelf);
		Assert.True(Data.getSoundStatus() && Data.getMusicStatus());
		Assert.Empty(MasterAudio.mutedGroups);
		Assert.Equal("menu", MasterAudio.playlistClip);
	}

	static MainSceneBtn LoseLevel(MainSceneBtn m, string level, int score)
	{
		// Clicking a level goes through the loader. After three frames the level runs, its Score
		// world variable is set and it ends as a loss. openHighScore then returns to the menu with
		// the score page open, so the returned MainSceneBtn is the new scene's.
		m.levelButtonClicked(level);
		EngineHost.Step(3);
		WorldVariableTracker.GetWorldVariable("Score").CurrentIntValue = score;
		LevelSettings.EndGame(false);
		EngineHost.Step();
		Find<GameUIController>().openHighScore();
		EngineHost.Step(2);
		return Find<MainSceneBtn>();
	}
	static string Tops(MainSceneBtn m) { return string.Join(" ", m.scoresUILabel.Select(l => l.text)); }

	[Fact] // a run holds one top total, its latest, until leaving a level ends the run
	public void ScorePageShowsTopTotalsThisRunAndEachLevelsLastAndBest()
	{
		var m = LoseLevel(Menu(), "1", 1200);
		Assert.True(m.ScorePanel.activeSelf);
		// Reads the run's top total, the player's total, level 1's latest score, level 1's best
		// and level 2's best.
		Assert.Equal(("1200", "1200", "1200", "1200", "0"), (m.scoresUILabel[0].text, m.yoursUILabel.text, m.levelUILabel[0].text, m.bestLevelUILabel[0].text, m.bestLevelUILabel[1].text));
		m.backToPreviousPage();
		m = LoseLevel(m, "2", 900);
		// The run total becomes 1200 + 900 = 2100, replacing its earlier value rather than adding
		// a row.
		Assert.Equal("2100 0 0 0 0", Tops(m));
		m.backToPreviousPage();
		m = LoseLevel(m, "1", 800);
		// Replaying level 1 counts its latest score: 900 + 800 = 1700. The best for level 1 stays
		// 1200.
		Assert.Equal("1700 0 0 0 0", Tops(m));
		Assert.Equal(("1700", "800", "1200"), (m.yoursUILabel.text, m.levelUILabel[0].text, m.bestLevelUILabel[0].text));
		// Leaving level 3 ends the run, so the next loss starts a new row of 300 below the kept
		// 1700.
		Assert.Equal("1700 300 0 0 0", Tops(LoseLevel(ExitLevel(m, "3"), "1", 300)));
	}

	[Fact]
	public void ChoosingALevelLoadsTheLoaderThenTheLevelAndPlayAgainReloadsIt()
	{
		Menu().levelButtonClicked("3");
		// The level is recorded at once and the loader scene is shown first; the level itself
		// loads on the next step.
		Assert.Equal(("3", "AsyncLoadScenes"), (Data.getCurrentLevel(), Scene));
		EngineHost.Step();
		Assert.Equal("level3", Scene);
		Load("level2");
		Find<GameUIController>().PlayAgain();
		Assert.Equal(("2", "AsyncLoadScenes"), (Data.getCurrentLevel(), Scene));
		EngineHost.Step();
		Assert.Equal("level2", Scene);
	}

	[Fact]
	public void MoreShareProAndRateReachTheStoreAndTheShareSheet()
	{
		var m = Menu();
		m.moreBtnClicked();
		// More opens the game's own store page.
		AssertMarket("com.torvatra.game.thunderfighter2048");
		m.shareBtnClicked();
		Assert.Contains("https://play.google.com/store/apps/details?id=com.torvatra.game.thunderfighter2048 ", AGShare.sharedTexts.Single());
		m.GetProVersion();
		Assert.Equal("market://details?id=com.torvatra.game.thunderfighter2048pro", Application.openedURLs.Single());
		// Rating opens the store again and adds one to the saved rate count.
		Assert.Equal(0, Data.getShowRate());
		m.rateBtnClicked();
		Assert.Equal(2, AndroidJavaObject.startedActivities.Count);
		AssertMarket("com.torvatra.game.thunderfighter2048");
		Assert.Equal(1, Data.getShowRate());
	}

	static MainSceneBtn ExitLevel(MainSceneBtn m, string level)
	{
		// Plays a level for three frames, leaves it by the exit button, and returns the
		// MainSceneBtn of the reloaded menu.
		m.levelButtonClicked(level);
		EngineHost.Step(3);
		Find<GameUIController>().ExitButton();
		EngineHost.Step(2);
		return Find<MainSceneBtn>();
	}

	[Fact] // the rate prompt on a return from an odd level left, until "never"
	public void RatePromptRules()
	{
		// Returning by the score page does not show the prompt; only leaving by the exit button
		// does.
		Assert.False(LoseLevel(Menu(), "1", 0).RatePanel.activeSelf);
		var m = ExitLevel(Menu(), "1");
		Assert.True(m.RatePanel.activeSelf);
		m.disableRatePanel();
		Assert.False(m.RatePanel.activeSelf);
		Assert.True(ExitLevel(m, "1").RatePanel.activeSelf);
		// Only odd levels trigger it: level 1 shows it again after a plain dismiss, level 2 does
		// not.
		Assert.False(ExitLevel(m, "2").RatePanel.activeSelf);
		m = ExitLevel(m, "1");
		m.alwaysDisableRatePanel();
		// After "never" it stays hidden even for level 3.
		Assert.False(m.RatePanel.activeSelf || ExitLevel(m, "3").RatePanel.activeSelf);
	}

	[Fact]
	public void RenameWritesTheNameUnderTheGlobalPanelAndResetClearsTheInput()
	{
		var m = Menu();
		m.globalBtnClicked(); m.renameBtnClicked();
		var input = m.NamePanel.GetComponentInChildren<UIInput>();
		input.value = "Ac";
		// Reset empties the input whose GameObject is passed.
		m.resetBtnClicked(input.gameObject);
		Assert.Equal("", input.value);
		m.enterBtnClicked("Ace");
		Assert.True(m.GlobalPanel.activeSelf && !m.NamePanel.activeSelf);
		// Enter writes the name to the first label under the global panel and returns there.
		Assert.Equal("Ace", m.GlobalPanel.GetComponentInChildren<UILabel>().text);
	}

	[Fact]
	public void MoreAppsListTheSpritesSlideInOpenTheirMarketPageAndSlideOut()
	{
		var m = Menu();
		m.backToPreviousPage();
		EngineHost.Step(10);
		// Back at the root slides the more-app set in from y = −1000; after 10 frames it is
		// part-way.
		Assert.InRange(m.MoreAppSet.transform.localPosition.y, -999, -1);
		EngineHost.Step(30);
		var items = m.MoreAppsSetSc.listview.GetComponentsInChildren<ListItem>();
		Assert.Equal(new[] { "Forest Go", "Pixel City Attack", "Zombie Hammer" }, items.Select(i => i.appLabel.text));
		// Each entry comes from a sprite named "label,package".
		Assert.Equal("Pixel City Attack,com.pixel.city.attack", items[1].icon.sprite2D.name);
		Assert.Equal(0, m.MoreAppSet.transform.localPosition.y);
		// Calls the install button's click listener directly, as a tap would.
		UIEventListener.Get(items[1].installbutton).onClick(items[1].installbutton);
		AssertMarket("com.pixel.city.attack");
		m.closeMoreAppPanel();
		EngineHost.Step(40);
		Assert.Equal(-1000, m.MoreAppSet.transform.localPosition.y);
	}

	/// <summary>
	/// "?" marks a dot with both or neither state shown.
	/// </summary>
	static string Dots(MorePanelController more) { return string.Join(" ", more.dotToggles.Select(d => d.onState.activeSelf == d.offState.activeSelf ? "?" : d.onState.activeSelf ? "on" : "off")); }

	[Fact]
	public void MorePanelDotsFollowTheCentredPageAndContentOpensTheMarket()
	{
		Menu();
		var more = Find<MorePanelController>();
		more.OpenMorePanel();
		Assert.True(more.MorePanel.activeSelf);
		// Centring page 1 turns on the second of the three dots.
		more.MoreUICenter.onCenter(more.MoreUICenter.transform.GetChild(1).gameObject);
		Assert.Equal("off on off", Dots(more));
		more.MoreUICenter.onCenter(more.MoreUICenter.transform.GetChild(2).gameObject);
		Assert.Equal("off off on", Dots(more));
		// Content ids map to apps; id 3 opens the same app as the second list entry.
		more.clickPanelContent("3");
		AssertMarket("com.pixel.city.attack");
		more.closeMorePanel();
		Assert.False(more.MorePanel.activeSelf);
	}

	[Fact] // an id beyond 10 opens nothing; a page name that is not a number throws
	public void MorePanelIdsOutOfRangeAndNotNumbers()
	{
		Menu();
		var more = Find<MorePanelController>();
		more.clickPanelContent("11");
		Assert.Empty(AndroidJavaObject.startedActivities);
		// Page names and content ids are parsed as numbers, so text throws FormatException.
		Assert.Throws<FormatException>(() => more.clickPanelContent("app"));
		Assert.Throws<FormatException>(() => more.MoreUICenter.onCenter(new GameObject("page")));
	}

	[Fact]
	public void SignInSwapsTheButtonsAndOpensLeaderboardAndAchievements()
	{
		var m = Menu();
		m.ShowGoogleLeaderBoardPanel();
		var g = m.GooglePlayLeaderBoardPanel.GetComponent<GoogleLogin>();
		Assert.True(g.LoginButton.activeSelf && !g.LogoutButton.activeSelf);
		// The first request signs in and swaps the buttons without opening the leaderboard.
		g.m_ShowLeaderboard();
		var pg = PlayGamesPlatform.Instance;
		Assert.True(!g.LoginButton.activeSelf && g.LogoutButton.activeSelf && Social.localUser.authenticated);
		Assert.Equal(0, pg.leaderboardUIShown);
		g.m_ShowLeaderboard(); g.m_ShowAchievement();
		Assert.Equal((1, 1), (pg.leaderboardUIShown, pg.achievementsUIShown));
		g.LogoutClicked();
		Assert.True(g.LoginButton.activeSelf && !g.LogoutButton.activeSelf && !Social.localUser.authenticated);
		g.LoginClicked();
		m.backToPreviousPage(); g.LogoutButton.SetActive(false); m.ShowGoogleLeaderBoardPanel();
		// Reopening while signed in shows the logout button again.
		Assert.True(!g.LoginButton.activeSelf && g.LogoutButton.activeSelf);
	}

	[Fact] // a failed sign-in leaves the login button and opens nothing
	public void FailedSignInLeavesTheLoginButton()
	{
		PlayGamesPlatform.failSignIn = true;
		var m = Menu();
		m.ShowGoogleLeaderBoardPanel();
		var g = m.GooglePlayLeaderBoardPanel.GetComponent<GoogleLogin>();
		g.LoginClicked(); g.m_ShowAchievement();
		Assert.True(g.LoginButton.activeSelf && !g.LogoutButton.activeSelf);
		Assert.Equal(0, PlayGamesPlatform.Instance.achievementsUIShown);
	}

	[Fact]
	public void MenuShowsTheBottomBannerAndAnInterstitialBeforeTheNextScene()
	{
		var m = Menu();
		var ads = MobileAdsManager.Instance;
		var banner = BannerView.made.Last();
		Assert.True(banner.position == AdPosition.Bottom && banner.shown);
		int closed = 0;
		ads.InterstitialClosed += () => closed++;
		var shown = ads.interstitial;
		ads.ShowInterstitialAds("startScene");
		// The interstitial shows at once, but the scene loads and the closed event fires on the
		// next step.
		Assert.Equal(1, shown.shownCount);
		Assert.True(m != null && closed == 0 && ads.interstitial == shown);
		EngineHost.Step();
		Assert.True(m == null && closed == 1 && Find<MainSceneBtn>() != null);
		// After closing, a fresh interstitial is requested and is ready.
		Assert.True(ads.IsInterstitialReady && ads.interstitial != shown);
	}

	[Fact] // the bottom banner loads hidden outside the menu; the top one shows once loaded; hide and destroy
	public void BannerRules()
	{
		Load("level1");
		// Adding the manager outside the menu loads the bottom banner hidden.
		EngineHost.Build(() => Scenes.Add<MobileAdsManager>("Ads"));
		var ads = MobileAdsManager.Instance;
		var down = BannerView.made.Last();
		Assert.True(down.position == AdPosition.Bottom && !down.shown);
		ads.ShowBannerAds(TextAnchor.UpperCenter);
		var top = BannerView.made.Last();
		Assert.True(top.position == AdPosition.Top && top.shown);
		ads.ShowBannerAds(TextAnchor.UpperCenter); ads.ShowBannerAds(TextAnchor.LowerCenter);
		// Repeated calls reuse the two banners and show both.
		Assert.True(top.shown && down.shown);
		ads.HideBannerAds();
		Assert.False(top.shown || down.shown);
		ads.DestroyBanner();
		Assert.True(top.destroyed && down.destroyed);
	}

	[Fact] // no interstitial → the video, then the scene whatever its result; neither → the scene at once; no scene → stays
	public void InterstitialFallsBackToVideoThenToLoadingAtOnce()
	{
		Menu();
		var ads = MobileAdsManager.Instance;
		Assert.True(ads.isVideoAdReady() && ads.isVideoAdReady2() && ads.isRewardedAdReady());
		ads.interstitial.FailToLoad("no fill");
		Assert.False(ads.IsInterstitialReady);
		Advertisement.nextResult = ShowResult.Skipped;
		ads.ShowInterstitialAds("level1");
		// With no interstitial the video runs, and the scene loads even though the video was
		// skipped; a new interstitial is requested.
		Assert.Equal(("video", "level1"), (Advertisement.shownPlacements.Single(), Scene));
		Assert.True(ads.IsInterstitialReady);
		ads.interstitial.FailToLoad("no fill");
		Advertisement.isInitialized = false;
		Assert.False(ads.isVideoAdReady());
		ads.ShowInterstitialAds("startScene");
		// With neither ad ready the scene loads at once and no video is shown.
		Assert.Equal("startScene", Scene);
		Assert.Single(Advertisement.shownPlacements);
		var m = Find<MainSceneBtn>();
		ads.interstitial.FailToLoad("no fill");
		ads.ShowInterstitialAds();
		// Without a scene name the menu stays, and a new interstitial is requested.
		Assert.True(m != null && ads.IsInterstitialReady);
	}

	[Fact] // a request while one is loading is refused until 600 s of game time passed; a failed load frees it; ShowInterstitial shows or requests
	public void InterstitialRequestGuard()
	{
		Menu();
		var ads = MobileAdsManager.Instance;
		var first = ads.interstitial;
		ads.RequestInterstitial();
		Assert.Same(first, ads.interstitial);
		try
		{
			// Each frame now lasts 299 s. Two steps make 598 s, still under 600, so the request is
			// refused. A third step makes 897 s and it is accepted.
			Time.fixedDeltaTime = EngineHost.FrameTime = 299;
			EngineHost.Step(2);
			ads.RequestInterstitial();
			Assert.Same(first, ads.interstitial);
			EngineHost.Step();
			ads.RequestInterstitial();
		}
		finally { EngineHost.FrameTime = 1f / 60f; Time.fixedDeltaTime = 0.02f; }
		Assert.True(ads.interstitial != first && first.destroyed);
		var second = ads.interstitial;
		second.FailToLoad("no fill");
		ads.ShowInterstitial();
		// After a failed load ShowInterstitial requests a new one instead of showing.
		Assert.True(ads.interstitial != second && ads.IsInterstitialReady);
		var third = ads.interstitial;
		ads.ShowInterstitial();
		Assert.Equal(1, third.shownCount);
	}
}
