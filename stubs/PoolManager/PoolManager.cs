// Stand-in for PoolManager (PathologicalGames): named SpawnPools of reusable prefab copies; a pool
// registers itself under its poolName when it wakes.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	public static class PoolManager {
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour {
		public string poolName;
		readonly Dictionary<Transform, List<Transform>> copies = new Dictionary<Transform, List<Transform>>();
		readonly Dictionary<Transform, int> spawnCount = new Dictionary<Transform, int>();

		void Awake() {
			PoolManager.Pools[poolName] = this;
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) {
			return Spawn(prefab.transform, pos, rot);
		}

		// Reuses an inactive copy of the prefab, else makes one under the pool.
		Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
			List<Transform> list;
			if (!copies.TryGetValue(prefab, out list)) {
				copies[prefab] = list = new List<Transform>();
			}
			list.RemoveAll(t => t == null);
			Transform copy = list.Find(t => !t.gameObject.activeSelf);
			if (copy == null) {
				copy = Instantiate(prefab, pos, rot, transform);
				copy.name = prefab.name;
				list.Add(copy);
				spawnCount[copy] = 0;
			}
			spawnCount[copy]++;
			copy.parent = transform;
			copy.position = pos;
			copy.rotation = rot;
			copy.gameObject.SetActive(true);
			return copy;
		}

		public void Despawn(Transform instance) {
			instance.gameObject.SetActive(false);
		}

		// Despawns after that many seconds of game time, unless it was despawned and spawned again meanwhile.
		public void Despawn(Transform instance, float seconds) {
			StartCoroutine(DespawnLater(instance, seconds, spawnCount[instance]));
		}

		IEnumerator DespawnLater(Transform instance, float seconds, int spawnNumber) {
			yield return new WaitForSeconds(seconds);
			if (spawnCount[instance] == spawnNumber) {
				Despawn(instance);
			}
		}

		public void DespawnAll() {
			foreach (List<Transform> list in copies.Values) {
				foreach (Transform t in list) {
					if (t != null) {
						Despawn(t);
					}
				}
			}
		}
	}
}
