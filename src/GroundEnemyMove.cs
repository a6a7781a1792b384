/*
 * Spawns one pooled enemy at Start, at this object's position, and sends it along this
 * DOTweenPath's waypoints with the path settings set in the inspector. The waypoints are copied
 * once in Start, so StartSpawnPrefab can be called again to send another enemy along the same
 * path.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using DG.Tweening;

public class GroundEnemyMove : MonoBehaviour {

	public Transform prefab;

	private Transform boat;

	private GroundEnemyDefinition groundEnemyDef;
	public DOTweenPath path;


	private Vector3[] pathPositions;
 	public PathType pathType = PathType.CatmullRom;
	public PathMode pathMode = PathMode.Full3D;
	public bool isSpeedBase = true;
	public Ease pathEase = Ease.Linear;
	public float lookat = 0.01f;
	public int loop = -1;
	public LoopType loopType = LoopType.Yoyo;
	public bool isClosePath;



	// Use this for initialization
	void Start () {
		pathPositions = path.wps.ToArray ();

		StartSpawnPrefab ();
	}



	public void StartSpawnPrefab() {
		// The spawned enemy takes the prefab's rotation and this object's parent. The prefab must
		// carry a GroundEnemyDefinition.
		boat = PoolBoss.Spawn (prefab,transform.position,prefab.rotation,transform.parent);
		groundEnemyDef = boat.GetComponent<GroundEnemyDefinition> ();
		groundEnemyDef.startMove (pathPositions, pathType,pathMode,isClosePath,isSpeedBase,pathEase, lookat, loop, loopType);

	}

}
