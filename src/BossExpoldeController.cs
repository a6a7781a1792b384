using UnityEngine;
using System.Collections;

/// <summary>
/// Small explosions on the boss when it changes stage.
/// </summary>
public class BossExpoldeController : MonoBehaviour {

	public GameObject smallExplosion;
	public string explodeSound = "smallexplode";
	// Explosions land within this distance of the boss on x and z.
	public float radius = 2f;
	public int count = 3;
	public float interval = 0.2f;

	Vector3 point;

	public void playSmallExpolde () {
		StartCoroutine (SmallExplode ());
	}

	// A short burst; each waits first, as the caller clears the explosion pool right after calling.
	IEnumerator SmallExplode () {
		PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools["smallexploder"];
		for (int i = 0; i < count; i++) {
			yield return new WaitForSeconds (interval);
			point.Set (transform.position.x + Random.Range (-radius, radius), transform.position.y, transform.position.z + Random.Range (-radius, radius));
			pool.Despawn (pool.Spawn (smallExplosion, point, Quaternion.identity), 2);
			DarkTonic.MasterAudio.MasterAudio.PlaySound (explodeSound);
		}
	}
}
