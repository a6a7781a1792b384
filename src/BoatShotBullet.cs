using UnityEngine;

/// <summary>
/// A ground boat's gun: starts and stops its UbhShotCtrl.
/// </summary>
public class BoatShotBullet : MonoBehaviour {

	public void startShot () {
		GetComponent<UbhShotCtrl> ().StartShotRoutine ();
	}

	public void stopShot () {
		GetComponent<UbhShotCtrl> ().StopShotRoutine ();
	}
}
