/*
 * Drives the main menu through a page stack kept in GameDataManager as a list of panel names. The
 * topmost name is the panel on screen. Forward buttons hide the top panel, push a new name and
 * show it. Back (Escape or button) pops. At the root, the first back opens the more-apps set and a
 * later one pushes the exit panel. Also handles sound and music toggles through MasterAudio, stage
 * lock icons, score labels, the rate prompt, the ad panel, sharing and opening the store through
 * Android intents.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DeadMosquito.AndroidGoodies;

public class MainSceneBtn : MonoBehaviour {

	public bool isDebug;
    public GameObject MainPanel;
    public GameObject ScorePanel;
    public GameObject GlobalPanel;
    public GameObject SettingPanel;
    public GameObject NamePanel;
    public GameObject LevelPanel;
	public GameObject GooglePlayLeaderBoardPanel;
	public GameObject ExitPanel;
	public GameObject RatePanel;
	public GameObject[] soundbutton;
	public GameObject[] musicbutton;

	public string UIplaylistName;

	public GameObject[] stageLock;

	public UILabel[] scoresUILabel;
	public UILabel yoursUILabel;

	public UILabel[] levelUILabel;
	public UILabel[] bestLevelUILabel;

	public Transform AdPanel;

	public GameObject GooglePlayButton;

	public GameObject MoreButton;
	public Sprite[] moreButtons;
	public UI2DSprite morebutton;
	public UIButton moreUIButton;

	public GameObject MoreAppSet;
	public GameObject GetProButton;

	public MoreApp MoreAppsSetSc;

	private bool isClick;
	private bool IsFirstExit;

	private bool IsMoreAppShow;
	private string shareLink = "https://play.google.com/store/apps/details?id=com.torvatra.game.thunderfighter2048";
	private string packagename = "com.torvatra.game.thunderfighter2048";
	// Use this for initialization
	void Start () {
		// Time scale persists across scene loads and LevelWaveListener.Lose sets it to 0, so it is
		// restored here.
		Time.timeScale = 1.0f;
		InitStage (isDebug);
		GetProButton.SetActive (true);
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowBannerAds (TextAnchor.LowerCenter);
		}
		if (Singleton<GameDataManager>.Instance.getSoundStatus ()) {
			// In both button pairs, index 0 is shown when the setting is on and index 1 when it is
			// off.
			soundbutton [0].SetActive (true);
			soundbutton [1].SetActive (false);
			MasterAudio.UnmuteGroup ("button");
		} else {
			soundbutton [0].SetActive (false);
			soundbutton [1].SetActive (true);
			MasterAudio.MuteGroup ("button");

		}
		if (Singleton<GameDataManager>.Instance.getMusicStatus ()) {

			musicbutton [0].SetActive (true);
			musicbutton [1].SetActive (false);
			MasterAudio.TriggerPlaylistClip (UIplaylistName);
		} else {
			musicbutton [0].SetActive (false);
			musicbutton [1].SetActive (true);
		}

		IsFirstExit = true;
		IsMoreAppShow = false;

	}

    void OnEnable()
    {
		// An empty stack means a first visit, so it is seeded with the main panel. Otherwise the
		// page that was on top is reopened, with score labels refreshed when it is the score page.
		if (Singleton<GameDataManager>.Instance.getUIPageList().Count == 0)
        {
			Singleton<GameDataManager>.Instance.AddPageToList(MainPanel.name);
        }
        else
        {
            GameObject tmp = getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]);
			if (tmp.name == ScorePanel.name) {
				initSocrePageDate ();
			} 
			tmp.SetActive(true);
			if (Singleton<GameDataManager>.Instance.getShowRate () == 0) {
				if (Singleton<GameDataManager>.Instance.getBackToMenuStatus() != GameBackToMenu.NotDone) {
					// The rate prompt needs show-rate 0 and a level left (a back-to-menu status other
					// than NotDone). The ad-load level number, after its first five characters, must
					// also be odd.
					if (int.Parse (Singleton<GameDataManager>.Instance.getLoadADLevel().Substring (5)) % 2 != 0) {
						RatePanel.SetActive (true);
					}
				}
			}
        }

    }

	/// <summary>
	/// Stage i is unlocked when i is at most the unlock value. With 2, indices 0 to 2 are open and
	/// 3 and up are locked. Debug opens all of them.
	/// </summary>
	private  void InitStage(bool isDebug) {
		if (!isDebug) {
			for (int i = 0; i < stageLock.Length; i++) {
				if (i <= Singleton<GameDataManager>.Instance.getUnLockStage ()) {
					stageLock [i].SetActive (false);
				} else {
					stageLock [i].SetActive (true);
				}
			}
		} else {
			for (int i = 0; i < stageLock.Length; i++) {
				stageLock[i].SetActive(false);
			}
		}
	}

   
	/// <summary>
	/// isClick blocks repeat back presses until backToPreviousPage clears it, which each of its
	/// branches does. While the more-apps set is showing, Escape closes it instead of going back.
	/// </summary>
	void Update() {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (!isClick) {
				if (IsMoreAppShow) {
					IsMoreAppShow = false;
					closeMoreAppPanel();
				} else {
					isClick = true;
					backToPreviousPage();
				}
			}
		}
	}

    public void startBtnClicked()

    {
        // Push pattern: hide the current top page, add the new name, then show the new top.
        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);
		Singleton<GameDataManager>.Instance.AddPageToList(LevelPanel.name);
        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);

    }

	public void ShowGoogleLeaderBoardPanel() {
		getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);
		Singleton<GameDataManager>.Instance.AddPageToList(GooglePlayLeaderBoardPanel.name);
		getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);
	}

	/// <summary>
	/// Runs from backToPreviousPage only on a return to the root, and only if getIsAdShow was
	/// false.
	/// </summary>
	void showAdPanel () {
		Singleton<GameDataManager>.Instance.AddAdCount ();
		Singleton<GameDataManager>.Instance.setIsAdShow ();
		AdPanel.gameObject.SetActive (true);

	}

    public void scoreBtnClicked()

    {
        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);

		Singleton<GameDataManager>.Instance.AddPageToList(ScorePanel.name);
        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);
		// Labels are filled after the panel is active.
		initSocrePageDate ();
    }


    public void settingBtnClicked()

    {
        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);

		Singleton<GameDataManager>.Instance.AddPageToList(SettingPanel.name);
        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);
    
	}


	public void SoundOffButton() {
		soundbutton [0].SetActive (false);
		soundbutton [1].SetActive (true);

		Singleton<GameDataManager>.Instance.setSoundStatus (false);
		MasterAudio.MuteGroup ("button");
	}

	public void SoundOnButton() {
		soundbutton [0].SetActive (true);
		soundbutton [1].SetActive (false);
		Singleton<GameDataManager>.Instance.setSoundStatus (true);
		MasterAudio.UnmuteGroup ("button");
	}

	public void MusicOffButton() {
		musicbutton [0].SetActive (false);
		musicbutton [1].SetActive (true);
		Singleton<GameDataManager>.Instance.setMusicStatus (false);
		MasterAudio.StopPlaylist ();
	}

	public void MusicOnButton() {
		musicbutton [0].SetActive (true);
		musicbutton [1].SetActive (false);
		Singleton<GameDataManager>.Instance.setMusicStatus (true);
		MasterAudio.TriggerPlaylistClip (UIplaylistName);
	}
    

    /// <summary>
    /// With stack [Main, Level], this hides Level, pops it and shows Main. The count is then 1, so
    /// the ad panel may show. With only [Main], the first call opens the more-apps set, and a later
    /// call pushes the exit panel, making [Main, Exit], so the next back returns to Main.
    /// </summary>
    public void backToPreviousPage()

    {
		if (Singleton<GameDataManager>.Instance.getUIPageList().Count > 1)
        {
			isClick = false;
            getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);

			Singleton<GameDataManager>.Instance.RemoveLastPageFromList();
            getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);
		
			if (Singleton<GameDataManager>.Instance.getUIPageList().Count == 1) {
				if (!Singleton<GameDataManager>.Instance.getIsAdShow ()) {
					showAdPanel ();
				}

			}
        }
		else {
			if (IsFirstExit) {
	
				MoreAppSet.SetActive (true);
				IsFirstExit = false;
				isClick = false;
				IsMoreAppShow = true;
			} else {
				isClick = false;
				getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);
				Singleton<GameDataManager>.Instance.AddPageToList(ExitPanel.name);
				getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);
			}
		}
    }

	public void ExitGame() {
		Application.Quit ();
	}

    /// <summary>
    /// Matches by GameObject name. Any unknown name falls back to MainPanel, so panels sharing a
    /// name resolve to the first match in this order.
    /// </summary>
    private GameObject getPageGameObject(string pagename)
    {
        if (pagename == MainPanel.name)
        {
            return MainPanel;
        }

        if (pagename == ScorePanel.name)
        {
            return ScorePanel;
        }

        if (pagename == SettingPanel.name)
        {
            return SettingPanel;
        }

        if (pagename == GlobalPanel.name)
        {
            return GlobalPanel;
        }

        if (pagename == NamePanel.name)
        {
            return NamePanel;
        }

        if (pagename == LevelPanel.name)
        {

			// Each lookup of the level page picks a random more-button sprite, including lookups
			// made only to hide it. The integer overload keeps the index below Length.
			Sprite tmpsprite = moreButtons [Random.Range (0, moreButtons.Length)];
			morebutton.sprite2D = tmpsprite;
			moreUIButton.normalSprite2D = tmpsprite;
			return LevelPanel;
        }

		if (pagename == ExitPanel.name)
		{
			return ExitPanel;
		}

		if (pagename == GooglePlayLeaderBoardPanel.name) {
			return GooglePlayLeaderBoardPanel;
		}

        return MainPanel;

    }

	/// <summary>
	/// Labels are indexed by list position, so each label array needs at least as many entries as
	/// its list. In each level entry, item 0 goes to levelUILabel and item 1 to bestLevelUILabel.
	/// </summary>
	public void initSocrePageDate() {

		List<int> gameDataScore = Singleton<GameDataManager>.Instance.getScoreLeaderboard ();
		for (int i = 0; i < gameDataScore.Count; i++) {
			scoresUILabel[i].text = gameDataScore[i].ToString();
		}
		yoursUILabel.text = Singleton<GameDataManager>.Instance.getSumScore ().ToString ();

		//gameDataLevelScoreleaderboard
		List<List<int>> gameDataLevelScoreleaderboard = Singleton<GameDataManager>.Instance.getLevelScoreLeaderboard ();
		for (int i = 0; i < gameDataLevelScoreleaderboard.Count; i++) {
			levelUILabel [i].text = gameDataLevelScoreleaderboard[i][0].ToString ();
			bestLevelUILabel [i].text = gameDataLevelScoreleaderboard[i][1].ToString ();
		}

	}

	public void moreBtnClicked() {
		openMarket (packagename);
	}

	public void shareBtnClicked() {
		AGShare.ShareText ("Share to Friends", "I found a Cool shooter Game,the link is " + shareLink + " . Wish play with you.Come join me!", true, "Share via...");
	}

	public void rateBtnClicked() {
		Singleton<GameDataManager>.Instance.setShowRate ();
		openMarket (packagename);
	}

    public void globalBtnClicked()
    {
		getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);
		Singleton<GameDataManager>.Instance.AddPageToList(GlobalPanel.name);
		getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);
    }

    public void renameBtnClicked()

    {

        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(false);
		Singleton<GameDataManager>.Instance.AddPageToList(NamePanel.name);
        getPageGameObject(Singleton<GameDataManager>.Instance.getUIPageList()[Singleton<GameDataManager>.Instance.getUIPageList().Count - 1]).SetActive(true);

    }

    public void enterBtnClicked(string newname)

    {
        // The page is popped first, then the new name is written into the first UILabel under
        // GlobalPanel.
        backToPreviousPage();
        GlobalPanel.transform.GetComponentInChildren<UILabel>().text = newname;
    }

    public void resetBtnClicked(GameObject name)

    {

        name.GetComponent<UIInput>().value = string.Empty;

    }

    public void levelButtonClicked(string levelNum)
    {
		// LevelWaveListener later parses this string with int.Parse, so it must be numeric.
		Singleton<GameDataManager>.Instance.setCurrentLevel (levelNum);

		SceneManager.LoadScene ("AsyncLoadScenes");
    }

	public void disableRatePanel() {
		RatePanel.SetActive (false);
	}

	/// <summary>
	/// Unlike disableRatePanel, this also calls setShowRate, as rateBtnClicked does.
	/// </summary>
	public void alwaysDisableRatePanel() {
		Singleton<GameDataManager>.Instance.setShowRate ();
		RatePanel.SetActive (false);
	}

	/// <summary>
	/// Builds a market details URI, wraps it in an ACTION_VIEW intent and starts it from Unity's
	/// current activity. AndroidJavaClass only works on Android.
	/// </summary>
	public void openMarket(string package) {     
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");    
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","market://details?id="+package);
		AndroidJavaClass intentObject = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent",intentObject.GetStatic<string>("ACTION_VIEW"),uriObject);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intent);
	}

	public void GetProVersion() {
			Application.OpenURL ("market://details?id=com.torvatra.game.thunderfighter2048pro");

	}
		
		public void closeMoreAppPanel() {
			MoreAppsSetSc.closeMoreAppPanel ();
			// Clearing the flag lets the next Escape go back through the page stack.
			IsMoreAppShow = false;
		}

}
