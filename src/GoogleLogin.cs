/*
 * Drives the Google Play Games sign-in buttons and opens the leaderboard and achievements screens.
 * The Play Games platform is set up and activated only inside Authenticate, and only when no user
 * is signed in yet. Only one of the two buttons is visible, matching the sign-in state.
 */
using UnityEngine;
using System.Collections;using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GoogleLogin : MonoBehaviour {
	public GameObject LoginButton;
	public GameObject LogoutButton;
	// Use this for initialization
	void Start () {
		// Activating the object here makes OnEnable run, which sets which button is shown.
		this.gameObject.SetActive(true);
	}
	void OnEnable(){
		if (Social.Active.localUser.authenticated) {
			LoginButton.SetActive (false);
			LogoutButton.SetActive (true);
		}else{
			LoginButton.SetActive (true);
			LogoutButton.SetActive (false);
		}
	}

	public void LoginClicked(){
		Authenticate ();
	}
	public void Authenticate()
	{
		// Returns early so the platform is not set up again while a user is signed in.
		if (Social.Active.localUser.authenticated)
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}
		// Enable debugging output (recommended)
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI("LEADERBOARD_ID_PLACEHOLDER");

		// The buttons change only on success; a failure leaves the login button showing.
		Social.localUser.Authenticate((bool success) =>
			{
				if(success)
				{
					Debug.Log("Login successful!");
					LoginButton.SetActive(false);
					LogoutButton.SetActive(true);
				}
				else
				{
					Debug.LogWarning("Failed to sign in with Google Play Games.");
				}
			});
	}
	public void LogoutClicked(){
		// The buttons are reset even when no user was signed in.
		if (Social.Active.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).SignOut();
		}
		LoginButton.SetActive(true);
		LogoutButton.SetActive (false);
	}
	public void m_ShowLeaderboard()
	{
		if (Social.Active.localUser.authenticated) {
			Social.ShowLeaderboardUI();
		}else{
			// When not signed in, this only starts sign-in; the leaderboard must be opened again
			// afterwards.
			Authenticate();
		}
	}
	public void m_ShowAchievement()
	{
		if(Social.Active.localUser.authenticated)
		{
		Social.ShowAchievementsUI(); 
		}else{
			Authenticate();
		}
	}
}
