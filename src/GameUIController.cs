/*
 * Runs the in-level UI: the score and life displays, the bomb slots, the pause, win and lose
 * panels, the sound and music toggles, and the rewarded-video continue offer. Most flows show a
 * banner and, at most once per scene load, an interstitial ad. The real action runs either right
 * away or from a handler that the ad's close event calls, and each handler unsubscribes itself
 * first. Level numbers are parsed from the scene name after its first five characters and decide
 * which flow shows the interstitial. The player's end-of-level bonus is counted into the world
 * variable "Score" by a coroutine, which then moves the player off screen and changes scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Advertisements;
using DG.Tweening;
using DarkTonic.CoreGameKit;

//Game內部按鍵控制
public class GameUIController : MonoBehaviour {
	public UISprite[] PlayerLifeGroup;
	public UILabel ScoreLabel;
	public UIPanel PausePanel;
	public UISprite[] boomSlot;
	public UIPanel winPanel;
	public UILabel lifeLabel;
	public UILabel boomLabel;
	public UILabel bulletLabel;
	public UILabel bonusLabel;
	public UIPanel losePanel;
	public Transform screenEnd;
	/// <summary>
	/// Index 0 is shown while sound is on and index 1 while it is off; musicbutton follows the same
	/// pairing.
	/// </summary>
	public GameObject[] soundbutton;
	public GameObject[] musicbutton;
	/// <summary>
	/// Four rows that countBonus reveals one by one: the life bonus, the bomb bonus, the bullet
	/// bonus, then the total.
	/// </summary>
	public GameObject[] winPanelItem;
	/// <summary>
	/// MasterAudio bus names that the sound toggles mute or unmute together, along with the
	/// "button" group.
	/// </summary>
	public string[] FXBusName;
	public string BGMName;
	public UILabel wudiUILable;
	public UILabel loseScoreLable;
	public UILabel continueLable;
	public MapScroller ms;
	public GameObject VideoAdRewardPanel; 
	GameController gameController ;
	PlayerBulletController pbc;
	PlayerKillableListener pkl;
	[HideInInspector]
	public GameObject player;
	public GameObject cullingBG;
	public GameObject settingPanel;
	/// <summary>
	/// Set once an interstitial has been shown in this scene load, so pause, exit, lose and scene
	/// change share a single interstitial.
	/// </summary>
	bool isInterstitialShow = false;
	/// <summary>
	/// Blocks repeated Escape presses from calling pauseGame again until resumeGame or ExitButton
	/// clears it.
	/// </summary>
	bool isClick = false;
	int bannerid = 0;
	/// <summary>
	/// Bonus total that countBonus adds to and then drains into Score; it is a field, so it keeps
	/// any value left from an earlier call.
	/// </summary>
	private int result;
	private string shareLink = "https://play.google.com/store/apps/details?id=com.example.game.shooter";
	private string rateLink = "https://play.google.com/store/apps/details?id=com.example.game.shooter";
	private string packagename = "com.example.game.shooter";

	void Awake() {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController>();
		// Scales the field of view by (0.6 minus the aspect ratio). At 9:16 (aspect 0.5625) and 60
		// degrees, it adds 0.0375 × 60, giving 62.25; screens wider than 0.6 get a smaller view.
		Camera.main.fieldOfView += ( 0.6f - ((float)Screen.width / Screen.height)) * Camera.main.fieldOfView;
		// Requests an interstitial early so one may be ready by the time the player pauses or
		// finishes.
		initInterstitialAD ();
	}

	void Start() {
		initBoom();
		//檢查聲音是否開啟
		if (Singleton<GameDataManager>.Instance.getSoundStatus()) {
			soundbutton[0].SetActive(true);
			soundbutton[1].SetActive(false);
			for (int i = 0; i < FXBusName.Length; i++) {
				DarkTonic.MasterAudio.MasterAudio.UnmuteBus(FXBusName[i]);
			}
			DarkTonic.MasterAudio.MasterAudio.UnmuteGroup("button");
		}
		else {
			soundbutton[0].SetActive(false);
			soundbutton[1].SetActive(true);
			for (int i = 0; i < FXBusName.Length; i++) {
				DarkTonic.MasterAudio.MasterAudio.MuteBus(FXBusName[i]);
			}
			DarkTonic.MasterAudio.MasterAudio.MuteGroup("button");

		}
		//檢查背景音樂是否開啟
		if (Singleton<GameDataManager>.Instance.getMusicStatus()) {
			DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip(BGMName);
			musicbutton[0].SetActive(true);
			musicbutton[1].SetActive(false);
			
		}else {
			DarkTonic.MasterAudio.MasterAudio.StopPlaylist();
			musicbutton[0].SetActive(false);
			musicbutton[1].SetActive(true);
		}
		
		// "F" matches the not-invincible text that Debug_wudi writes.
		wudiUILable.text = "F";
	}
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape) && !isClick) {
			pauseGame();
			isClick = true;
		}
	}

	void initInterstitialAD() {
		if (MobileAdsManager.Instance && !MobileAdsManager.Instance.IsInterstitialReady) {
			MobileAdsManager.Instance.RequestInterstitial();
		}
		this.isInterstitialShow = false;
	}

	//更新玩家生命值畫面
	public void updatePlayerLifeUI() {
		InGameWorldVariable playerlife;
		playerlife = WorldVariableTracker.GetWorldVariable ("PlayerLife");
		// Hides the icon at the index equal to the remaining lives. Going from 3 lives to 2 hides
		// PlayerLifeGroup[2]; a count at or above the array length hides nothing.
		if (playerlife.CurrentIntValue < PlayerLifeGroup.Length) {
			PlayerLifeGroup[playerlife.CurrentIntValue].gameObject.SetActive(false);
		}
		
	}
	
	//更新分數面板
	public void updateScoreLabel() {
		InGameWorldVariable score;
		score = WorldVariableTracker.GetWorldVariable("Score");
		ScoreLabel.text = score.CurrentIntValue.ToString();
	}
	//將遊戲暫停
	public void pauseGame() {
		// Pausing is skipped once the game state is Finally, which ExitButton sets, and skipped if
		// the panel is already open.
		if (!PausePanel.gameObject.activeSelf && Singleton<GameDataManager>.Instance.getGameState() != GameState.Finally) {
			Time.timeScale = 0.0F;
			if(MobileAdsManager.Instance){
				MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
			}
			// The substring after five characters must parse as an integer, so "level3" gives 3.
			// Odd levels try an interstitial on pause, and even levels try one in ScreenChange
			// instead.
			if(int.Parse(SceneManager.GetActiveScene().name.Substring(5))%2 != 0){
			if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady && !isInterstitialShow) {
				// The pause panel is opened only after the ad closes, through PauseAdsCall.
				MobileAdsManager.Instance.InterstitialClosed += PauseAdsCall;
				MobileAdsManager.Instance.ShowInterstitialAds ();
				isInterstitialShow = true;
			} else {
				PausePanel.gameObject.SetActive (true);
			}
			}
			else{
				PausePanel.gameObject.SetActive(true);
			}
			// Music fades out while paused; resumeGame and the exit paths fade it back to 1.
			DarkTonic.MasterAudio.MasterAudio.FadeAllPlaylistsToVolume(0,0.5F);
		}
	}

	void PauseAdsCall(){
		// Unsubscribes first so later interstitial closes don't reopen the pause panel.
		MobileAdsManager.Instance.InterstitialClosed -= PauseAdsCall;
		PausePanel.gameObject.SetActive (true);
	}
	//解除game暫停
	public void resumeGame() {
		if (PausePanel.gameObject.activeSelf) {
			isClick = false;
			Time.timeScale = 1.0F;
			if(MobileAdsManager.Instance){
				MobileAdsManager.Instance.HideBannerAds();
			}
			PausePanel.gameObject.SetActive(false);
			DarkTonic.MasterAudio.MasterAudio.FadeAllPlaylistsToVolume(1,0.5F);
		}
	}
	//點擊關卡內exit鍵
	public void ExitButton() {
		isClick = false;
		InGameWorldVariable score;
		score = WorldVariableTracker.GetWorldVariable ("Score");
		// Stores this level's score before cleanEveryLevelScore runs further down; that order
		// matters for the saved value.
		Singleton<GameDataManager> .Instance.AddEveryLevelScore(int.Parse(SceneManager.GetActiveScene().name.Substring(5)),score.CurrentIntValue);
		//submit level score leaderboard
		Singleton<GameDataManager> .Instance.setLevelScoreLeaderboard(SceneManager.GetActiveScene().name,score.CurrentIntValue);
		//把時間重新回到1
		Time.timeScale = 1.0F;
		Singleton<SubmitAchievement> .Instance.submitKillEnemiesCount();

		Singleton<SubmitAchievement> .Instance.submitCollectWeapon();

		Singleton<SubmitAchievement> .Instance.submitCollectMissile();

		Singleton<SubmitAchievement> .Instance.submitCollectBomb();
		// Finally blocks pauseGame from here on, including a late Escape press.
		Singleton<GameDataManager>.Instance.setGameState(GameState.Finally);
		Singleton<GameDataManager> .Instance.cleanEveryLevelScore();
		//紀錄離開的scene
		Singleton<GameDataManager> .Instance.setLoadADLevel(SceneManager.GetActiveScene().name);
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}
		// Goes to the menu through ExitCall, either right away or after the interstitial closes.
		if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady && !isInterstitialShow) {
			MobileAdsManager.Instance.InterstitialClosed += ExitAdscall;
			MobileAdsManager.Instance.ShowInterstitialAds ();
			isInterstitialShow = true;
		} else {
			ExitCall();
		}


	}

	void ExitAdscall(){
		MobileAdsManager.Instance.InterstitialClosed -= ExitAdscall;
		ExitCall ();
	}
	void ExitCall(){
		DarkTonic.MasterAudio.MasterAudio.FadeAllPlaylistsToVolume(1,0.5F);
		Singleton<GameDataManager> .Instance.setBackToMenuStatus(GameBackToMenu.exitback);
		SceneManager.LoadScene ("startScene");
	}
	public void ButtonBoom() {

		GameObject player = Singleton<GameDataManager>.Instance.getPlayerInstance();
		// Shoots only while the level is active, time is running (not paused or waiting on the
		// video offer), and the player object is active.
		if (Singleton<GameDataManager>.Instance.getGameState() == GameState.Active && Time.timeScale != 0 && player.activeSelf) {
			gameController.ShootBoom ();
		}
	}
	//初始化
	public void initBoom() {
		// Fills the slots from gameController.boomList. A value of 1 or 2 picks the sprite, and
		// slots past the list's end are hidden.
		for (int i = 0; i < boomSlot.Length; i++) {
			if( i < gameController.boomList.Count ){
				if(gameController.boomList[i]==1){
					boomSlot[i].spriteName = "missleb";
				}else if(gameController.boomList[i]==2){
					boomSlot[i].spriteName = "missleb1";
				}else{
					// Any other value stops the loop, so that slot and the ones after it keep
					// their current state.
					break;
				}
				boomSlot[i].gameObject.SetActive(true);
			}else {
				boomSlot[i].gameObject.SetActive(false);
			}
		}
	}
	//過關畫面
	public void showWinPanel(GameObject player) {
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}
		winPanel.gameObject.SetActive(true);
		// Starts the bonus tally; the scene change happens later, when the tally's player move
		// completes.
		countScore(player);
	}
	//失敗畫面
	public void showLosePanel() {
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
		}
		// The lose panel and its score appear only after the ad closes, through LosePanelAdsCall,
		// or at once when no ad is shown.
		if ( MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady && !isInterstitialShow) {
			MobileAdsManager.Instance.InterstitialClosed += LosePanelAdsCall;
			MobileAdsManager.Instance.ShowInterstitialAds ();
			isInterstitialShow = true;
		} else {
			LosePanelCall();
		}
	}
	void LosePanelAdsCall(){
		MobileAdsManager.Instance.InterstitialClosed -= LosePanelAdsCall;
		LosePanelCall ();
	}
	void LosePanelCall(){
		this.losePanel.gameObject.SetActive (true);
		InGameWorldVariable score = WorldVariableTracker.GetWorldVariable ("Score");
		this.loseScoreLable.text = score.CurrentIntValue.ToString ();
	}

	/// <summary>
	/// Shows the raw counts first; countBonus then replaces each with its point value.
	/// </summary>
	public void countScore(GameObject player) {
		int life;
		int bonus;
		int bonutyp = 0;
		life = WorldVariableTracker.GetWorldVariable("PlayerLife").CurrentIntValue;
		bonus = gameController.boomList.Count;
		bonutyp = WorldVariableTracker.GetWorldVariable("supplycount").CurrentIntValue;
		lifeLabel.text = life.ToString();
		boomLabel.text =  bonus.ToString();
		bulletLabel.text = bonutyp.ToString();
		//calculate bonus
		StartCoroutine(countBonus(life,bonus,bonutyp,player));
	}
	/// <summary>
	/// Adds life × 1000, bombs × 500 and bullets × 100 to result, 0.5 s apart. For example, 2
	/// lives, 1 bomb and 5 bullets give 2000 + 500 + 500 = 3000.
	/// </summary>
	IEnumerator countBonus(int life,int boom,int bullet,GameObject player) {
		InGameWorldVariable Score;
		Score = WorldVariableTracker.GetWorldVariable ("Score");
		yield return StartCoroutine(UbhUtil.WaitForSeconds(0.5f));
		this.result += (life*1000);
		lifeLabel.text = (life*1000).ToString();
		this.winPanelItem[0].SetActive(true);
		yield return StartCoroutine(UbhUtil.WaitForSeconds(0.5f));
		this.result += (boom*500);
		boomLabel.text = (boom*500).ToString();
		this.winPanelItem[1].SetActive(true);
		yield return StartCoroutine(UbhUtil.WaitForSeconds(0.5f));
		this.result += (bullet*100);
		bulletLabel.text = (bullet*100).ToString();
		this.winPanelItem[2].SetActive(true);
		yield return StartCoroutine(UbhUtil.WaitForSeconds(0.5f));
		this.bonusLabel.text = result.ToString();
		this.winPanelItem[3].SetActive(true);
		yield return StartCoroutine(UbhUtil.WaitForSeconds(0.5f));
		int presub = 0;
		// Moves result into Score in steps from CountPresub, 0.01 s apart, playing a tick sound
		// each time. For 3000, twenty steps of 100 bring it to 1000, then a hundred steps of 10
		// bring it to 0.
		while( result > 0) {
			presub = CountPresub(result);
			// The last step adds only what remains; a remainder of 5 adds 5, not 10.
			if(result-presub <= 0){
				//				add to score label
				Score.CurrentIntValue += result;
				result = 0 ;
			}else{
				//				add to score label
				Score.CurrentIntValue += presub;
				result -= presub;
			}
			
			bonusLabel.text = result.ToString();
			ScoreLabel.text = Score.CurrentIntValue.ToString();
			//콩콩
			DarkTonic.MasterAudio.MasterAudio.PlaySound("jifensound", 1f, 1f);
			yield return StartCoroutine(UbhUtil.WaitForSeconds(0.01f));
		}
		yield return StartCoroutine(UbhUtil.WaitForSeconds(1f));
		this.winPanel.gameObject.SetActive(false);
		yield return StartCoroutine(UbhUtil.WaitForSeconds(1f));
		DarkTonic.MasterAudio.MasterAudio.PlaySound("herorun");
		// Moves the player at a speed of 20 units per second, not over 20 s, because it is
		// speed-based. The scene change runs when the player reaches screenEnd.
		player.transform
			.DOMove(this.screenEnd.position,20f)
			.SetSpeedBased(true)
			.SetEase(Ease.InCubic)
			.OnComplete(()=>ScreenChange());
		
	}
	 
	//計算減去Score
	private int CountPresub(int result) {
		// The step size depends on how large the remainder still is, so big bonuses drain in a
		// bounded number of ticks.
		if (result > 100000) {
			return 10000;
		}else if ( result > 10000 ) {
			return 1000;
		}else if ( result > 1000 ) {
			return 100;
		}
		return 10;
	}
	//換場
	public void ScreenChange() {
		// Even levels try the interstitial here, the counterpart of the odd-level check in
		// pauseGame.
		if(int.Parse(SceneManager.GetActiveScene().name.Substring(5))%2 == 0){
		if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady && !isInterstitialShow) {
			MobileAdsManager.Instance.InterstitialClosed += ScreenChangeAdsCall;
			MobileAdsManager.Instance.ShowInterstitialAds ();
			isInterstitialShow = true;
		} else {
			ScreenChangeCall();
		}
		}
	else{
		ScreenChangeCall();
	}
		
	}
	void ScreenChangeAdsCall(){
		MobileAdsManager.Instance.InterstitialClosed -= ScreenChangeAdsCall;
		ScreenChangeCall ();
	}
	void ScreenChangeCall(){
		// level8 continues straight to level9; every other level returns to the start scene marked
		// as a win.
		if(SceneManager.GetActiveScene ().name == "level8") {
			SceneManager.LoadScene("level9");
		}else{			
			Singleton<GameDataManager> .Instance.setBackToMenuStatus(GameBackToMenu.winback);
			//紀錄離開的scene
			Singleton<GameDataManager> .Instance.setLoadADLevel(SceneManager.GetActiveScene().name);
			SceneManager.LoadScene("startScene");
		}
	}
	public void SoundOffButton() {
		soundbutton[0].SetActive(false);
		soundbutton[1].SetActive(true);
		Singleton<GameDataManager> .Instance.setSoundStatus(false);
		for (int i = 0; i < FXBusName.Length; i++) {
			DarkTonic.MasterAudio.MasterAudio.MuteBus(FXBusName[i]);
		}
		DarkTonic.MasterAudio.MasterAudio.MuteGroup("button");
	}
	
	public void SoundOnButton() {
		soundbutton[0].SetActive(true);
		soundbutton[1].SetActive(false);
		Singleton<GameDataManager> .Instance.setSoundStatus(true);
		for (int i = 0; i < FXBusName.Length; i++) {
			DarkTonic.MasterAudio.MasterAudio.UnmuteBus(FXBusName[i]);
		}
		DarkTonic.MasterAudio.MasterAudio.UnmuteGroup("button");
	}
	
	public void MusicOffButton() {
		musicbutton[0].SetActive(false);
		musicbutton[1].SetActive(true);
		Singleton<GameDataManager> .Instance.setMusicStatus(false);
		DarkTonic.MasterAudio.MasterAudio.StopPlaylist();
	}
	public void MusicOnButton() {
		musicbutton[0].SetActive(true);
		musicbutton[1].SetActive(false);
		Singleton<GameDataManager> .Instance.setMusicStatus(true);
		DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip(BGMName);
	}
	public void PlayAgain() {
		DarkTonic.MasterAudio.MasterAudio.FadeAllPlaylistsToVolume(1,0.5F);
		// A lost level or the pause panel leaves time stopped; the level played again needs it running.
		Time.timeScale = 1.0F;
		//紀錄關卡名字
		Singleton<GameDataManager> .Instance.setCurrentLevel(SceneManager.GetActiveScene().name.Substring(5));
		// The number stored above tells the loading scene which level to load again.
		SceneManager.LoadScene("AsyncLoadScenes");

	}
	public void loseExit() {
		DarkTonic.MasterAudio.MasterAudio.FadeAllPlaylistsToVolume(1,0.5F);
		Singleton<GameDataManager> .Instance.setBackToMenuStatus(GameBackToMenu.loseback);
		//紀錄離開的scene
		Singleton<GameDataManager> .Instance.setLoadADLevel(SceneManager.GetActiveScene().name);
		SceneManager.LoadScene("startScene");
	}
	//紀錄分數 Score
	public void openHighScore() {
		DarkTonic.MasterAudio.MasterAudio.FadeAllPlaylistsToVolume(1,0.5F);
		// Queues the score page for the start scene to open after it loads.
		Singleton<GameDataManager> .Instance.AddPageToList("ScorePanel");
		SceneManager.LoadScene("startScene");
	} 
	public void Debug_changeBulletButton() {
		// Finds the bullet controller under the player each call through the Player property.
		pbc = this.Player.GetComponentInChildren<PlayerBulletController>();
		pbc.Debug_ChangePlayerBullet();
	}
	public void Debug_UpgradeBullet() {
		pbc = this.Player.GetComponentInChildren<PlayerBulletController>();
		pbc.Debug_UpgradeBullet();
	}
	public void Debug_DegreadeBullet() {
		pbc = this.Player.GetComponentInChildren<PlayerBulletController>();
		pbc.Debug_DegradeBullet();
	}
	public void Debug_wudi() {

		GameObject player = Singleton<GameDataManager>.Instance.getPlayerInstance();
		DarkTonic.CoreGameKit.Killable pkl = player.GetComponent<DarkTonic.CoreGameKit.Killable>();
		// Flips isInvincible and sets invincibleOnSpawn to the opposite value, and shows T or F to
		// match.
		if  ( pkl.isInvincible ) {
			wudiUILable.text = "F";
			pkl.invincibleOnSpawn = true;
			pkl.isInvincible = false;
		}else {
			wudiUILable.text = "T";
			pkl.invincibleOnSpawn = false;
			pkl.isInvincible = true;
		}
	}

	public void showCullingBG() {
		if(!cullingBG.activeSelf) {
			cullingBG.SetActive(true);
		}
	}
	public void hideCullingBG() {
		if(cullingBG.activeSelf) {
			cullingBG.SetActive(false);
		}
	}
	public void CullingBGfadeOut() {
		// Tweens the alpha to 1 over 0.5 s; CullingBGfadein tweens it to 0.
		TweenAlpha.Begin(cullingBG, 0.5F, 1F);
	}
	public void CullingBGfadein() {
		TweenAlpha.Begin(cullingBG, 0.5F, 0F);
	}
	public void showConitniueLable() {
		// Stops the map scroll before showing the continue prompt.
		this.ms.stopScroller();
		continueLable.gameObject.SetActive(true);
	}
	public void showWatchVideoAd(){
		// Time stays stopped until the offer is accepted, skipped or fails, and each of those
		// paths restarts it unless the pause panel is open.
		if(Time.timeScale != 0) {
			Time.timeScale = 0;
		}
		if(!VideoAdRewardPanel.activeSelf) {
			VideoAdRewardPanel.SetActive(true);
		}
	}
	public void watchVideoAd() {
		// Sets the flag on gameController before the ad is shown.
		gameController.isWatchedVideoAd = true;
		showRewardedAd ();
	}
	
	public void cancleVideoAd() {
		this.pkl = Player.GetComponentInChildren<PlayerKillableListener>();
		// Spends a life from the world variable "PlayerLife" instead of respawning.
		pkl.reducePlayerLife(WorldVariableTracker.GetWorldVariable ("PlayerLife"));
	}
	public void showRewardedAd()
	{
		// When no rewarded ad is ready, the player gets the same result as a finished ad: the
		// panel closes and the player respawns after 1 s.
		if (Advertisement.IsReady("rewardedVideoZone"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideoZone", options);
		}
		else {
			if (this.VideoAdRewardPanel.activeSelf) {
				VideoAdRewardPanel.SetActive(false);
			}
			if (!PausePanel.gameObject.activeSelf && Time.timeScale != 1.0F) {
				Time.timeScale = 1.0F;
			}
			this.pkl = Player.GetComponentInChildren<PlayerKillableListener>();
			// Calls RespawnerPlayer by name through Invoke, so renaming that method breaks this
			// call.
			pkl.Invoke("RespawnerPlayer",1F);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		// A finished ad respawns the player; a skipped or failed one costs a life through
		// cancleVideoAd.
		case ShowResult.Finished:
			if (this.VideoAdRewardPanel.activeSelf) {
				VideoAdRewardPanel.SetActive(false);
			}
			if (!PausePanel.gameObject.activeSelf && Time.timeScale != 1.0F) {
				Time.timeScale = 1.0F;
			}
			this.pkl = Player.GetComponentInChildren<PlayerKillableListener>();
			pkl.Invoke("RespawnerPlayer",1F);
			Debug.Log ("The ad was successfully shown.");
			break;
		case ShowResult.Skipped:
			if (this.VideoAdRewardPanel.activeSelf) {
				VideoAdRewardPanel.SetActive(false);
			}
			if (!PausePanel.gameObject.activeSelf && Time.timeScale != 1.0F) {
				Time.timeScale = 1.0F;
			}
			cancleVideoAd();
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			if (this.VideoAdRewardPanel.activeSelf) {
				VideoAdRewardPanel.SetActive(false);
			}
			if (!PausePanel.gameObject.activeSelf && Time.timeScale != 1.0F) {
				Time.timeScale = 1.0F;
			}
			cancleVideoAd();
			Debug.Log ("The ad failed to be shown.");

			break;
		}

	}

	//	 分享按钮点击处理事件
	public void shareBtnClicked()
	{

		DeadMosquito.AndroidGoodies.AGShare.ShareText("Share to Friends", "I found a Cool shooter Game,the link is "+shareLink+" ,I playing on "+SceneManager.GetActiveScene().name+ ". Wish play with you.Come join me!", true, "Share via...");
	}
	//	 Rate按钮点击处理事件
	public void rateBtnClicked()
	{
		openMarket(packagename);
	}
	
	/// <summary>
	/// Looks up the object tagged "PlayerParent" the first time and caches it in player. ButtonBoom
	/// and Debug_wudi use GameDataManager's player instance instead.
	/// </summary>
	GameObject Player {
		get{ 
			if(this.player == null) {
				player = GameObject.FindGameObjectWithTag("PlayerParent");
			}
			return player;
		}
	}

	//打开应用
	public void openMarket(string package)
	{
		// Builds an Android ACTION_VIEW intent for the store details URI of the package and starts
		// it from Unity's current activity, through JNI; it works only on Android.
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","market://details?id=" + package);  
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");  
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);  
		//获取当前activity  
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");  
		
		currentActivity.Call("startActivity",intentObject); 
	} 

	public void openSettingPanel(){
		settingPanel.SetActive (true);
	}
	public void closeSettingPanel(){
		settingPanel.SetActive (false);
	}
}
