using UnityEngine;

/// <summary>
/// The settings panel's control type: its buttons save the choice in GameDataManager and raise
/// changeCtrl, so a plane in play switches at once.
/// </summary>
public class SettingController : MonoBehaviour {

	public static event System.Action changeCtrl;

	// Index 0 is shown while relative drag is on, index 1 while it is off.
	public GameObject[] ctrlbutton;

	void Start () {
		showCtrlType (Singleton<GameDataManager>.Instance.getCtrlType ());
	}

	public void RelativeCtrlButton () {
		setCtrlType (true);
	}

	public void AbsoluteCtrlButton () {
		setCtrlType (false);
	}

	void setCtrlType (bool relative) {
		Singleton<GameDataManager>.Instance.setCtrlType (relative);
		showCtrlType (relative);
		if (changeCtrl != null) {
			changeCtrl ();
		}
	}

	void showCtrlType (bool relative) {
		ctrlbutton [0].SetActive (relative);
		ctrlbutton [1].SetActive (!relative);
	}
}
