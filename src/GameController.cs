using UnityEngine;
using System.Collections.Generic;
using DarkTonic.CoreGameKit;

/// <summary>
/// The level's state (object tagged GameController): supply queues, bombs held, and whether the
/// player was destroyed or revived in this level.
/// </summary>
public class GameController : MonoBehaviour {

	// Each level's queue of supply draws, read in turn by EnemyKillableListener (0 rolls the odds
	// for a drop, any other value drops nothing).
	public List<int> supply_levle1 = new List<int>();
	public List<int> supply_levle2 = new List<int>();
	public List<int> supply_levle3 = new List<int>();
	public List<int> supply_levle4 = new List<int>();
	public List<int> supply_levle5 = new List<int>();
	public List<int> supply_levle6 = new List<int>();
	public List<int> supply_levle7 = new List<int>();
	public List<int> supply_levle8 = new List<int>();
	// Bombs held, 1 or 2 for the two kinds, shown by GameUIController.initBoom.
	public List<int> boomList = new List<int>();
	[HideInInspector]
	public bool isDestroyed = false;
	[HideInInspector]
	public bool isWatchedVideoAd = false;

	// Damage a bomb deals to each enemy: kills a small plane (30 HP on the scripted paths), while a
	// boss loses no more than a stage band of a 200 HP boss at once.
	const int BoomDamage = 50;

	GameUIController guc;

	// Each level starts afresh: Ready until the player's plane starts it, and the top weapon may drop again.
	void Awake () {
		guc = GameObject.FindGameObjectWithTag ("UIRoot").GetComponent<GameUIController> ();
		Singleton<GameDataManager>.Instance.setGameState (GameState.Ready);
		Singleton<GameDataManager>.Instance.setCanSupplyTopWeapon (true);
	}

	// A bomb pickup: kept only while a slot is free.
	public void AddBoomToList (int boomType) {
		if (boomList.Count < guc.boomSlot.Length) {
			boomList.Add (boomType);
		}
		guc.initBoom ();
	}

	public void ShootBoom () {
		if (boomList.Count == 0) {
			return;
		}
		boomList.RemoveAt (0);
		guc.initBoom ();
		List<Transform> enemies = SpawnedEnemies ();
		for (int i = 0; i < enemies.Count; i++) {
			Killable killable = enemies[i].GetComponent<Killable> ();
			if (killable != null) {
				killable.TakeDamage (BoomDamage);
			}
		}
	}

	// Called when the last boss falls: the enemies left go back to the pool and the level is won.
	public void WinClearEnemy () {
		List<Transform> enemies = SpawnedEnemies ();
		for (int i = 0; i < enemies.Count; i++) {
			PoolBoss.Despawn (enemies[i]);
		}
		LevelSettings.EndGame (true);
	}

	// The active copies of every pool item in the "Enemy" category, as PlayerBulletController gathers them.
	List<Transform> SpawnedEnemies () {
		List<Transform> enemies = new List<Transform> ();
		List<PoolBossItem> items = PoolBoss.Instance.poolItems;
		for (int i = 0; i < items.Count; i++) {
			if (items[i].categoryName == "Enemy") {
				PoolBoss.PoolItemInstanceList clones = PoolBoss.PoolItemInfoByName (items[i].prefabTransform.name);
				if (clones != null) {
					enemies.AddRange (clones.SpawnedClones);
				}
			}
		}
		return enemies;
	}
}
