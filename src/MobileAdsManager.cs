/*
 * Persists across scenes as the static Instance and manages AdMob banners, one interstitial and
 * Unity Ads videos. On Awake it requests the bottom banner and an interstitial and initialises
 * Unity Ads. ShowInterstitialAds is the main entry: it shows a loaded interstitial, else a Unity
 * Ads video, else no ad. In each case it loads the named scene afterwards, if one was given. An
 * interstitial close is reported through a flag, which Update turns into a fresh request and the
 * InterstitialClosed event.
 */
using UnityEngine;

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MobileAdsManager : MonoBehaviour {

	BannerView bannerViewTop;
	BannerView bannerViewDown;

	[HideInInspector]
	public InterstitialAd interstitial;

	/// <summary>
	/// Each Awake overwrites this, so it points at the instance that initialised last.
	/// </summary>
	public static  MobileAdsManager Instance;
	
	float beforeTime = 0;

	string BannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
	
	string InterstitalId="YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	public delegate void EventHandler();
	public event EventHandler InterstitialClosed;

	/// <summary>
	/// Scene to load after the current ad; empty means stay in the current scene.
	/// </summary>
	string NextSceneName = string.Empty;

	/// <summary>
	/// True while a request is outstanding; RequestInterstitial starts no other until it clears or
	/// 600 seconds pass.
	/// </summary>
	bool IsInterstitialLoading=false;

	bool IsInterstitialClosed=false;

	void Awake(){
		InitAds ();
	}

	void InitAds(){

		DontDestroyOnLoad(gameObject);
		Instance = this;
		Debug.Log ("Init Google Ads");
		RequestBannerDown ();
		RequestInterstitial ();
		InitUnityAds ();
	}

	void RequestBannerTop()
	{
		Debug.Log ("RequestBannerTop");
		if (bannerViewTop != null)
			bannerViewTop.Destroy ();
		
		bannerViewTop = new BannerView(BannerId, AdSize.SmartBanner , AdPosition.Top);
		// Register for ad events.
		bannerViewTop.OnAdLoaded += HandleAdTopLoaded;
		bannerViewTop.LoadAd(CreateAdRequest());
	}

	void RequestBannerDown()
	{
		Debug.Log ("RequestBannerDown");
		if (bannerViewDown != null)
			bannerViewDown.Destroy ();
		
		bannerViewDown = new BannerView( BannerId, AdSize.Banner , AdPosition.Bottom);
		// Register for ad events.
		bannerViewDown.OnAdLoaded += HandleAdDownLoaded;
		bannerViewDown.LoadAd(CreateAdRequest());
	}

	public void HandleAdTopLoaded(object sender, System.EventArgs args)
	{
		// The top banner is requested only by ShowBannerAds, so it shows once loaded.
		bannerViewTop.Show();
		print("HandleAdLoaded Top event received");
	}

	public void HandleAdDownLoaded(object sender, System.EventArgs args)
	{
		// The bottom banner is visible only in scenes whose name contains startScene; elsewhere it
		// loads hidden until ShowBannerAds shows it.
		if (SceneManager.GetActiveScene ().name.Contains ("startScene")) {
			bannerViewDown.Show ();
		} else {
			bannerViewDown.Hide();
		}
		
		print("HandleAdLoaded Down event received");
	}
	
	/// <summary>
	/// Shows the banner for UpperCenter or LowerCenter, creating and loading it first if it does
	/// not exist; other anchors are ignored.
	/// </summary>
	public void ShowBannerAds(TextAnchor anchor)
	{
		switch (anchor) {
		case TextAnchor.UpperCenter:
			if(bannerViewTop!=null){
				bannerViewTop.Show();
			}
			else{
				RequestBannerTop();
			}
			break;
		case TextAnchor.LowerCenter:
			if (bannerViewDown!=null) {
				bannerViewDown.Show();
			}
			else{
				RequestBannerDown();
			}
			break;
		default:
			break;
		}
	}

	public void HideBannerAds()
	{
		if (bannerViewTop!=null) {
			bannerViewTop.Hide();
		}
		
		if (bannerViewDown!=null) {
			bannerViewDown.Hide();
		}
	}

	/// <summary>
	/// Nulling the fields makes the next ShowBannerAds build and load new banners.
	/// </summary>
	public void DestroyBanner()
	{
		if (bannerViewTop!=null) {
			bannerViewTop.Destroy();
			bannerViewTop = null;
		}
		if (bannerViewDown!=null) {
			bannerViewDown.Destroy();
			bannerViewDown = null;
		}
	}


	public void RequestInterstitial(){


		if (IsInterstitialLoading) {
			
			// Example: a request at 100 s that never reports back blocks new requests until
			// Time.time reaches 700 s; then the flag resets and a new load starts.
			if(Time.time - beforeTime >= 600f){
				IsInterstitialLoading=false;
			}
			else{
				Debug.Log("Interstitial Is Loading");
				return;
			}
		}
		 // Interstitial ads can take a moment to load. It's best to request interstitials well in 	
		 // advance, such as during natural pauses or transitions in your game.

		Debug.Log("RequestInterstitial");
		IsInterstitialLoading = true;
		beforeTime = Time.time;
		// The previous ad is destroyed before a new one replaces it, so only one interstitial is
		// held.
		if (interstitial!=null) {
			interstitial.Destroy();
		}

					
			interstitial = new InterstitialAd(InterstitalId);
			// Called when an ad request has successfully loaded.
			interstitial.OnAdLoaded += HandleInterstitialLoaded;
			// Called when the ad is closed.
			interstitial.OnAdClosed += HandleInterstitialClosed;
			interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
			// Load the interstitial with the request.
			
			interstitial.LoadAd (CreateAdRequest ());
		
	}
	
	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLoaded event received");
	}

	public void HandleInterstitialFailedToLoad(object sender, System.EventArgs args)
	{
		// Clearing the flag lets the next RequestInterstitial call retry at once.
		IsInterstitialLoading = false;
		print("HandleInterstitialLoaded event received");
	}
	
	/// <summary>
	/// Ad callbacks may arrive off the main thread, so this only sets a flag, and Update requests
	/// the next interstitial and raises InterstitialClosed on the main thread.
	/// </summary>
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{	
		print("HandleInterstitialClosed event received");

		IsInterstitialClosed=true;
	}
	
	public void ShowInterstitial()
	{
		// When nothing is loaded it starts a new load instead, and the caller gets no ad this
		// time.
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}
		else{
			RequestInterstitial();
		}
	}

	public bool IsInterstitialReady{
		
		get {return interstitial.IsLoaded();}
		
	}

	/// <summary>
	/// Subscribing here ties the scene change to the close event; OnInterstitialClosed removes
	/// itself, so one close loads one scene.
	/// </summary>
	public void ShowInterstitialAds(string nextScene = ""){

		NextSceneName = nextScene;

		if (IsInterstitialReady) {
			InterstitialClosed+=OnInterstitialClosed;
			interstitial.Show();
		}
		else if(Advertisement.IsReady("video")){
			// A new interstitial is requested while the video plays, so one may be ready next
			// time.
			RequestInterstitial();
			ShowSpecialVideo(nextScene);
		}
		else{
			RequestInterstitial ();
			if(!NextSceneName.Equals(string.Empty)){
				SceneManager.LoadSceneAsync(NextSceneName);
			}
		}

		
	}

	/// <summary>
	/// Loads asynchronously, whereas the video path in ShowSpecialVideo loads synchronously.
	/// </summary>
	void OnInterstitialClosed(){

		InterstitialClosed-=OnInterstitialClosed;
		if(!NextSceneName.Equals(string.Empty)){
			SceneManager.LoadSceneAsync(NextSceneName);
		}
	}

	void Update(){
		if (IsInterstitialClosed) {
			IsInterstitialClosed=false;
			// Cleared before requesting, so the 600-second guard does not block the replacement
			// load.
			IsInterstitialLoading = false;
			RequestInterstitial();
			if(InterstitialClosed!=null)
				InterstitialClosed();
		}
	}

	#region Unity Ads
	void InitUnityAds(){
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize (Advertisement.gameId);
		}
	}

	public bool isVideoAdReady(){

		return Advertisement.IsReady ();
	}

	public bool isVideoAdReady2(){
		
		return Advertisement.IsReady ("video");
	}

	public void ShowVideoAd(){
		Advertisement.Show ("video");
	}
	
	public void ShowSpecialVideo(string nextScene ="")
	{
		NextSceneName = nextScene;
		// Check if UnityAds ready before calling DisplayVideoAd
		if (Advertisement.IsReady("video")) {
			// The callback ignores the result, so the scene loads whether the video finished, was
			// skipped or failed.
			Advertisement.Show ("video", new ShowOptions {
				resultCallback = result => {
					if(!NextSceneName.Equals(string.Empty)){
						SceneManager.LoadScene(NextSceneName);
					}
				}
			});
		} else if(!NextSceneName.Equals(string.Empty)) {
			SceneManager.LoadScene(NextSceneName);
		}
	}

	public bool isRewardedAdReady(){
		
		return Advertisement.IsReady ("rewardedVideo");
	}

	#endregion 

	// Returns an ad request.
	private AdRequest CreateAdRequest()
	{
		AdRequest request = new AdRequest.Builder ().Build ();
		return request;
	}
	

}
