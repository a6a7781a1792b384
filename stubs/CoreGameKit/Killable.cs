// Stand-in for Core GameKit's Killable (DarkTonic.CoreGameKit): hit points, invincibility, damage,
// and on death the scene's world-variable changes, the listener's calls and the despawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit {
	[System.Serializable]
	public struct KillerInt {
		public int Value;
		public KillerInt(int value) { Value = value; }
	}

	// A world variable changed by amount when the Killable dies (e.g. "Score", 100).
	[System.Serializable]
	public class WorldVariableModifier {
		public string name;
		public int amount;
	}

	public class KillableListener : MonoBehaviour {
		public virtual void DestroyingKillable(Killable deadKillable) { }
		public virtual void Despawned() { }
		public virtual void TakingDamage(int pointsDamage, Killable enemyHitBy) { }
	}

	public class Killable : MonoBehaviour {
		public KillerInt hitPoints = new KillerInt(1);
		public int currentHitPoints;
		public bool isInvincible;
		public bool invincibleOnSpawn;
		public float invincibleTimeSpawn = 2f;
		public KillableListener listener;
		public List<WorldVariableModifier> deathModifiers = new List<WorldVariableModifier>();

		void OnEnable() {
			currentHitPoints = hitPoints.Value;
			if (invincibleOnSpawn) {
				StartCoroutine(SpawnInvincible());
			}
		}

		IEnumerator SpawnInvincible() {
			isInvincible = true;
			yield return new WaitForSeconds(invincibleTimeSpawn);
			isInvincible = false;
		}

		public void TakeDamage(int damagePoints) {
			TakeDamage(damagePoints, null);
		}

		public void TakeDamage(int damagePoints, Killable enemy) {
			if (isInvincible || !isActiveAndEnabled) {
				return;
			}
			currentHitPoints -= damagePoints;
			if (listener != null) {
				listener.TakingDamage(damagePoints, enemy);
			}
			if (currentHitPoints > 0) {
				return;
			}
			// Death here only changes world variables, tells the listener and despawns; Core
			// GameKit's Killable can also spawn a death prefab.
			foreach (WorldVariableModifier mod in deathModifiers) {
				WorldVariableTracker.GetWorldVariable(mod.name).CurrentIntValue += mod.amount;
			}
			if (listener != null) {
				listener.DestroyingKillable(this);
			}
			PoolBoss.Despawn(transform);
		}
	}
}
