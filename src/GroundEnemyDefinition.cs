/*
 * Moves a pooled ground enemy along a DOTween local path and ties its shooting, animation and
 * hittability to camera visibility and to events from its ICode state machine. startMove builds
 * the path tween paused and turns the Killables off. When the enemy becomes visible, it resumes
 * the tween, subscribes to state-machine events and turns the Killables back on after 1.5 seconds.
 * When it becomes invisible, it stops the shots, sends the machine to "Idle", unsubscribes and
 * turns the Killables off. Received events start or stop the BoatShotBullet shots and can pause or
 * resume the path.
 */
using UnityEngine;
using System.Collections;
using ICode;
using DarkTonic.CoreGameKit;

using DG.Tweening;

public class GroundEnemyDefinition : MonoBehaviour {

	Transform mTransform;
	public float MoveSpeed = 1f;
	public BoatShotBullet[] boatShots;

	Tween pathTween;
	public Animator animator;
	private ICodeBehaviour behaviour;
	/// <summary>
	/// One cached yield instruction, reused by every changeKillableEnable run.
	/// </summary>
	private WaitForSeconds waitsecond = new WaitForSeconds(1.5f);


	public DarkTonic.CoreGameKit.Killable[] killable;

	public GameObject parent;
 	void OnEnable(){
		if(behaviour == null) {
			// Fetched only once, so the same behaviour is kept when a pooled enemy is re-enabled.
			behaviour = ICode.FsmUtility.GetBehaviour(gameObject);
		}

	}

	void OnDisable() {
		if (pathTween != null) {
			// Kill(false) stops the tween without completing it, so OnComplete and DespawnEnemy do
			// not run here.
			pathTween.Kill (false);
		}
	}

	void OnBecameVisible(){

		if (behaviour != null) {

			this.behaviour.onReceiveEvent += ICodeEventReceiver;
		}



		if (pathTween != null) {
			pathTween.Play ();
		}

		if (parent.activeSelf) {
			StartCoroutine(changeKillableEnable (true));

		}

	}

	/// <summary>
	/// Passing true waits 1.5 s before enabling. Passing false has no yield, so the whole loop runs
	/// at once inside the StartCoroutine call.
	/// </summary>
	private IEnumerator changeKillableEnable(bool istrue){
		if (istrue) {
			yield return waitsecond;
		}
		for(int i = 0; i < killable.Length; i++){
			killable [i].enabled = istrue;
		}
	}


	void OnBecameInvisible() {
		if (parent.activeSelf) {
			for(int i = 0; i < boatShots.Length; i++){
				boatShots [i].stopShot ();
			}
		}


		if (behaviour != null) {
			behaviour.SetNode ("Idle");
			// Removing the same method drops the handler added in OnBecameVisible, so repeated
			// visibility changes do not stack handlers.
			this.behaviour.onReceiveEvent -= ICodeEventReceiver;
		}

		// A turn-on still waiting from OnBecameVisible is dropped, so an enemy that leaves the
		// screen within 1.5 seconds stays unhittable.
		StopAllCoroutines();
		if (parent.activeSelf) {

			StartCoroutine(changeKillableEnable (false));


		}
	}


	/// <summary>
	/// Events are matched by exact string, and any other event is ignored. Only the "inRangePause"
	/// branch touches the animator, setting stateNum to 1.
	/// </summary>
	void ICodeEventReceiver(string parm,object parm2){
		if (parm == "inRange") {
			for (int i = 0; i < boatShots.Length; i++) {
				boatShots [i].startShot ();
			}
		} else if (parm == "leaveRange") {
			for (int i = 0; i < boatShots.Length; i++) {
				boatShots [i].stopShot ();
			}
		} else if (parm == "inRangePause") {
			pathTween.Pause ();
			if (animator != null) {
				animator.SetInteger ("stateNum", 1);
			}
			for (int i = 0; i < boatShots.Length; i++) {
				boatShots [i].startShot ();
			}
		} else if (parm == "leaveRangePlay") {
			pathTween.Play ();
			for (int i = 0; i < boatShots.Length; i++) {
				boatShots [i].stopShot ();
			}
		}

	}


	public void startMove(Vector3[] path, PathType pathType, PathMode pathMode, bool isClosePath, bool isSpeedBase,Ease pathEase, float lookat, int loop, LoopType looptype) {

		// MoveSpeed acts as units per second when isSpeedBase is true and as a duration otherwise.
		// With loop set to -1 the tween never completes, so OnComplete is not reached.
		pathTween = MyTransform.DOLocalPath (path,MoveSpeed,pathType,pathMode, 10, Color.green)
			.SetSpeedBased (isSpeedBase)
			.SetLookAt(lookat)
			.SetLoops(loop,looptype)
			.SetOptions(isClosePath)
			.SetAutoKill (true)
			.SetEase(pathEase)
			.OnComplete (DespawnEnemy);

		// The tween stays paused until OnBecameVisible plays it.
		pathTween.Pause ();
		if (parent.activeSelf) {
			StartCoroutine (changeKillableEnable (false));
		}

	}

	public void DespawnEnemy () {
		PoolBoss.Despawn (this.MyTransform);
	}



	/// <summary>
	/// Caches transform on first use.
	/// </summary>
	Transform MyTransform {
		get {
			if (this.mTransform == null) {
				mTransform = this.transform;
			}

			return this.mTransform;
		}
	}
}
