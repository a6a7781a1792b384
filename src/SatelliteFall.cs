using UnityEngine;
using DarkTonic.CoreGameKit;

/// <summary>
/// Drops satellites from the top of the view; each falls and despawns (EnemyDefinition.StartMove).
/// </summary>
public class SatelliteFall : MonoBehaviour {

	public Transform satellitePrefab;

	public void StartSpawnSatellite (int count) {
		// Spawned at this object's depth from the camera, at random points along the top edge.
		float depth = Camera.main.WorldToScreenPoint (transform.position).z;
		for (int i = 0; i < count; i++) {
			Vector3 point = Camera.main.ScreenToWorldPoint (new Vector3 (Random.Range (0f, Screen.width), Screen.height, depth));
			Transform satellite = PoolBoss.SpawnInPool (satellitePrefab, point, satellitePrefab.rotation);
			satellite.GetComponent<EnemyDefinition> ().StartMove (null, false, i);
		}
	}
}
