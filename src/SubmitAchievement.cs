/*
 * Turns saved counts and stage results into achievement progress and sends it through Unity's
 * Social API. Count achievements scale the count from GameDataManager against their goal in
 * reportCount; stage achievements build their id from the level number and report 100. Nothing is
 * sent unless the local user is signed in, and the report's result is not checked.
 */
using UnityEngine;

/// <summary>
/// Reports the game's achievements to the Social platform while the user is signed in. Count
/// achievements report their share of a goal in percent, the others 100. Ids are placeholders.
/// </summary>
public class SubmitAchievement : Singleton<SubmitAchievement> {

	public const int KillEnemiesGoal = 1000;
	public const int CollectWeaponGoal = 100;
	public const int CollectMissileGoal = 100;
	public const int CollectBombGoal = 50;

	public void submitKillEnemiesCount () {
		reportCount ("ACHIEVEMENT_ID_KILL_ENEMIES", Singleton<GameDataManager>.Instance.getKillEnemiesCount (), KillEnemiesGoal);
	}

	public void submitCollectWeapon () {
		reportCount ("ACHIEVEMENT_ID_COLLECT_WEAPON", Singleton<GameDataManager>.Instance.getCollectWeaponCount (), CollectWeaponGoal);
	}

	public void submitCollectMissile () {
		reportCount ("ACHIEVEMENT_ID_COLLECT_MISSILE", Singleton<GameDataManager>.Instance.getCollectMissileCount (), CollectMissileGoal);
	}

	public void submitCollectBomb () {
		reportCount ("ACHIEVEMENT_ID_COLLECT_BOMB", Singleton<GameDataManager>.Instance.getCollectBombCount (), CollectBombGoal);
	}

	public void submitComplateStage (int level) {
		report ("ACHIEVEMENT_ID_COMPLETE_STAGE_" + level, 100);
	}

	public void submitCompleteOneStageLeftOneLife () {
		report ("ACHIEVEMENT_ID_STAGE_LEFT_ONE_LIFE", 100);
	}

	public void submitCompleteEachStageWithoutDestroy (int level) {
		report ("ACHIEVEMENT_ID_STAGE_" + level + "_WITHOUT_DESTROY", 100);
	}

	void reportCount (string id, int count, int goal) {
		// Worked in double so the percent is not cut to a whole number, then capped at 100: 250
		// kills of 1000 give 25.0, and 1500 give 150.0, sent as 100.
		report (id, System.Math.Min (100.0, count * 100.0 / goal));
	}

	void report (string id, double progress) {
		if (Social.localUser.authenticated) {
			Social.ReportProgress (id, progress, (bool success) => { });
		}
	}
}
