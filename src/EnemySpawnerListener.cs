using UnityEngine;
using DarkTonic.CoreGameKit;

/// <summary>
/// Listener of a wave spawner: hands each spawned enemy its path, with its index in the wave.
/// </summary>
public class EnemySpawnerListener : WaveSyncroSpawnerListener {

	public MovePathControllerByDOTween movePathController;
	int index = 0;

	public override void WaveStart (WaveSpecifics spec) {
		index = 0;
	}

	public override void ItemSpawned (Transform spawnedItem) {
		movePathController.StartMove (spawnedItem.GetComponent<EnemyDefinition> ().enmeyType, spawnedItem, index++);
	}
}
