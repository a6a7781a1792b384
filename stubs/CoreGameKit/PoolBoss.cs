// Stand-in for Core GameKit's PoolBoss (DarkTonic.CoreGameKit): pools of prefab copies, reused by
// prefab name; a copy is named like its prefab.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit {
	[System.Serializable]
	public class PoolBossItem {
		public Transform prefabTransform;
		public string categoryName;
	}

	public class PoolBoss : MonoBehaviour {
		public class PoolItemInstanceList {
			internal List<Transform> copies = new List<Transform>();
			public List<Transform> SpawnedClones { get { return copies.FindAll(t => t != null && t.gameObject.activeSelf); } }
		}

		public List<PoolBossItem> poolItems = new List<PoolBossItem>();
		readonly Dictionary<string, PoolItemInstanceList> pools = new Dictionary<string, PoolItemInstanceList>();
		static PoolBoss instance;

		// The scene's PoolBoss (even before it wakes); one is made if the scene has none.
		public static PoolBoss Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<PoolBoss>();
				}
				if (instance == null) {
					instance = new GameObject("PoolBoss").AddComponent<PoolBoss>();
				}
				return instance;
			}
		}

		void Awake() {
			instance = this;
			foreach (PoolBossItem item in poolItems) {
				Pool(item.prefabTransform.name);
			}
		}

		PoolItemInstanceList Pool(string itemName) {
			PoolItemInstanceList list;
			if (!pools.TryGetValue(itemName, out list)) {
				pools[itemName] = list = new PoolItemInstanceList();
			}
			return list;
		}

		public static PoolItemInstanceList PoolItemInfoByName(string itemName) {
			PoolItemInstanceList list;
			return Instance.pools.TryGetValue(itemName, out list) ? list : null;
		}

		public static Transform SpawnInPool(Transform transToSpawn, Vector3 position, Quaternion rotation) {
			return Spawn(transToSpawn, position, rotation, Instance.transform);
		}

		// Reuses an inactive copy of the prefab, else makes one; a null parent means the PoolBoss.
		public static Transform Spawn(Transform transToSpawn, Vector3 position, Quaternion rotation, Transform parentTransform) {
			PoolBoss boss = Instance;
			Transform parent = parentTransform == null ? boss.transform : parentTransform;
			PoolItemInstanceList list = boss.Pool(transToSpawn.name);
			list.copies.RemoveAll(t => t == null);
			Transform copy = list.copies.Find(t => !t.gameObject.activeSelf);
			if (copy == null) {
				copy = Instantiate(transToSpawn, position, rotation, parent);
				copy.name = transToSpawn.name;
				list.copies.Add(copy);
			}
			copy.parent = parent;
			copy.position = position;
			copy.rotation = rotation;
			copy.gameObject.SetActive(true);
			return copy;
		}

		// Deactivates the object (a copy stays in its pool for reuse); its Killable's listener hears Despawned.
		public static void Despawn(Transform transToDespawn) {
			if (!transToDespawn.gameObject.activeSelf) {
				return;
			}
			transToDespawn.gameObject.SetActive(false);
			Killable killable = transToDespawn.GetComponent<Killable>();
			if (killable != null && killable.listener != null) {
				killable.listener.Despawned();
			}
		}
	}
}
