using UnityEngine;

/// <summary>
/// A two-look toggle (e.g. a page dot): one of its on and off objects is shown.
/// </summary>
public class ToggleScripte : MonoBehaviour {

	public GameObject onState;
	public GameObject offState;

	public void ClickToggleButtonStates (ToggleStates state) {
		onState.SetActive (state == ToggleStates.ON);
		offState.SetActive (state == ToggleStates.OFF);
	}
}
