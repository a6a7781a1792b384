using UnityEngine;
using DarkTonic.CoreGameKit;

/// <summary>
/// On each ground piece: once the piece has scrolled out of view it goes back to the pool and
/// MapController chains the next piece of its type.
/// </summary>
public class groundDestroyer : MonoBehaviour {

	[HideInInspector]
	public bool canBeDestroyed = false;

	MapInfo mapInfo;
	MapController mapController;

	void Awake () {
		mapInfo = GetComponent<MapInfo> ();
		mapController = FindObjectOfType<MapController> ();
	}

	// Invoked every 1.5 s by MapController. The piece has left the view when its far end (upPoint)
	// is below the bottom of the screen.
	public void CheckStatus () {
		if (canBeDestroyed && Camera.main.WorldToScreenPoint (mapInfo.upPoint.position).y < 0) {
			canBeDestroyed = false;
			CancelInvoke ("CheckStatus");
			PoolBoss.Despawn (transform);
			mapController.CreateNewWay (mapInfo.maptype);
		}
	}
}
