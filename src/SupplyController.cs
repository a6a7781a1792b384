using UnityEngine;
using DarkTonic.CoreGameKit;

/// <summary>
/// The supply pickup on the supplys prefabs: the player touching it gets its supply.
/// </summary>
public class SupplyController : MonoBehaviour {

	public Supply_type supplyType;
	// Passed on as UpLevelPlayerBullet's supplylevel (the weapon or bomb kind).
	public int supplyLevel;

	void OnTriggerEnter (Collider other) {
		PlayerController player = other.GetComponentInParent<PlayerController> ();
		if (player == null) {
			return;
		}
		player.GetComponentInChildren<PlayerBulletController> ().UpLevelPlayerBullet (supplyType, supplyLevel);
		// Counted in the win bonus.
		WorldVariableTracker.GetWorldVariable ("supplycount").CurrentIntValue += 1;
		if (supplyType == Supply_type.Supply_missle) {
			Singleton<GameDataManager>.Instance.AddCollectMissileCount ();
		} else if (supplyType == Supply_type.Supply_boom) {
			Singleton<GameDataManager>.Instance.AddCollectBombCount ();
		} else {
			Singleton<GameDataManager>.Instance.AddCollectWeaponCount ();
		}
		PoolBoss.Despawn (transform);
	}
}
