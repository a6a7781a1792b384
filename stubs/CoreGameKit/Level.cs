// Stand-in for Core GameKit's level and wave spawners (DarkTonic.CoreGameKit): the waves run in
// order, each ends when its spawned items are all gone, and the level ends once (won or lost).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit {
	[System.Serializable]
	public class LevelWave {
		public int sequencedWaveNumber; // set from the wave's place in LevelSettings.waves
	}

	public class LevelSettingsListener : MonoBehaviour {
		public virtual void Win() { }
		public virtual void Lose() { }
		public virtual void WaveStarted(LevelWave levelWaveInfo) { }
	}

	public class LevelSettings : MonoBehaviour {
		public List<LevelWave> waves = new List<LevelWave>();
		public LevelSettingsListener listener;
		static LevelSettings current;
		int waveIndex = -1;
		bool ended;
		internal int spawning; // spawners still spawning for this wave
		internal readonly List<Transform> spawned = new List<Transform>();

		void Awake() {
			current = this;
			for (int i = 0; i < waves.Count; i++) {
				waves[i].sequencedWaveNumber = i;
			}
		}

		void Start() {
			NextWave();
		}

		void Update() {
			if (ended || spawning > 0 || spawned.Exists(t => t != null && t.gameObject.activeSelf)) {
				return;
			}
			NextWave();
		}

		void NextWave() {
			spawned.Clear();
			if (++waveIndex >= waves.Count) {
				EndGame(true);
				return;
			}
			if (listener != null) {
				listener.WaveStarted(waves[waveIndex]);
			}
			foreach (WaveSyncroPrefabSpawner spawner in FindObjectsOfType<WaveSyncroPrefabSpawner>()) {
				spawner.StartWave(this, waveIndex);
			}
		}

		// Ends the running level once: spawning stops and the listener hears Win or Lose.
		public static void EndGame(bool won) {
			LevelSettings level = current;
			if (level == null || level.ended) {
				return;
			}
			level.ended = true;
			foreach (WaveSyncroPrefabSpawner spawner in FindObjectsOfType<WaveSyncroPrefabSpawner>()) {
				spawner.StopAllCoroutines();
			}
			if (level.listener != null) {
				if (won) {
					level.listener.Win();
				} else {
					level.listener.Lose();
				}
			}
		}
	}

	// What a spawner spawns in one level wave (waveNumber 0 is the first wave).
	[System.Serializable]
	public class WaveSpecifics {
		public int waveNumber;
		public Transform prefabToSpawn;
		public int count;
		public float timeBetweenSpawns;
	}

	public class WaveSyncroSpawnerListener : MonoBehaviour {
		public virtual void WaveStart(WaveSpecifics spec) { }
		public virtual void ItemSpawned(Transform spawnedItem) { }
	}

	// Spawns its prefabs through PoolBoss at its own position when their wave starts.
	public class WaveSyncroPrefabSpawner : MonoBehaviour {
		public List<WaveSpecifics> waveSpecs = new List<WaveSpecifics>();
		public WaveSyncroSpawnerListener listener;

		internal void StartWave(LevelSettings level, int waveNumber) {
			foreach (WaveSpecifics spec in waveSpecs) {
				if (spec.waveNumber == waveNumber) {
					level.spawning++;
					StartCoroutine(SpawnWave(level, spec));
				}
			}
		}

		IEnumerator SpawnWave(LevelSettings level, WaveSpecifics spec) {
			if (listener != null) {
				listener.WaveStart(spec);
			}
			for (int i = 0; i < spec.count; i++) {
				if (i > 0) {
					yield return new WaitForSeconds(spec.timeBetweenSpawns);
				}
				Transform item = PoolBoss.SpawnInPool(spec.prefabToSpawn, transform.position, transform.rotation);
				level.spawned.Add(item);
				if (listener != null) {
					listener.ItemSpawned(item);
				}
			}
			level.spawning--;
		}
	}
}
