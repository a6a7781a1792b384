/*
 * While enabled, cycles the renderer's main texture through laserbtn, one frame every 0.1 s,
 * looping forever. It restarts from the first texture on each enable.
 */
using UnityEngine;
using System.Collections;

public class LaserBtnChange : MonoBehaviour {

	public Texture[] laserbtn;

	private Renderer rend;

	// Use this for initialization
	void OnEnable () {

		if(rend == null){
			rend = GetComponent<Renderer>();
			
		}

		StartCoroutine (changeLaserBtn ());
	}

	IEnumerator changeLaserBtn () {
		while (true) {
			for (int i = 0; i < laserbtn.Length; i++) {
				rend.material.mainTexture = laserbtn [i];
				yield return new WaitForSeconds(0.1f);
			}
			
		}
	}	

}
