using UnityEngine;
using DarkTonic.CoreGameKit;

/// <summary>
/// Listener of the player's Killable (on the PlayerParent object): offers the revive, takes lives
/// and respawns the player.
/// </summary>
public class PlayerKillableListener : KillableListener {

	GameController gameController;
	GameUIController guc;
	PlayerBulletController pbc;
	Vector3 startPosition;

	void Awake () {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		guc = GameObject.FindGameObjectWithTag ("UIRoot").GetComponent<GameUIController> ();
		pbc = GetComponentInChildren<PlayerBulletController> ();
		startPosition = transform.position;
	}

	public override void DestroyingKillable (Killable deadKillable) {
		gameController.isDestroyed = true;
		// The player goes inactive now, and a tag lookup does not find inactive objects.
		guc.player = gameObject;
		if (!gameController.isWatchedVideoAd) {
			guc.showWatchVideoAd ();
		} else {
			reducePlayerLife (WorldVariableTracker.GetWorldVariable ("PlayerLife"));
		}
	}

	public void reducePlayerLife (InGameWorldVariable playerLife) {
		// Declining the revive: its panel closes and the frozen game runs again.
		guc.VideoAdRewardPanel.SetActive (false);
		if (Time.timeScale == 0 && !guc.PausePanel.gameObject.activeSelf) {
			Time.timeScale = 1.0f;
		}
		playerLife.CurrentIntValue -= 1;
		guc.updatePlayerLifeUI ();
		if (playerLife.CurrentIntValue > 0) {
			Invoke ("RespawnerPlayer", 1f);
		} else {
			LevelSettings.EndGame (false);
		}
	}

	// Called by name. Re-enabling restores the Killable's hit points, and with invincibleOnSpawn it
	// stays invincible for its invincibleTimeSpawn.
	public void RespawnerPlayer () {
		transform.position = startPosition;
		gameObject.SetActive (true);
		pbc.isShotting = false;
		pbc.startShoot ();
	}
}
