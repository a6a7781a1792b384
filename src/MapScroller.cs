/*
 * Moves this object forward along world Z from its starting position once scrolling is enabled.
 * The distance is an accumulated timer times scrollSpeed. Outside level9 it waits two seconds,
 * then eases the per-frame timer step down from currentFrame to FrameSample. In level9 it starts
 * at once, uses the fixed step and zeroes the player's rigidbody velocity every frame.
 * startScroller and stopScroller switch the movement on and off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MapScroller : MonoBehaviour {

	public float scrollSpeed;
	Vector3 startPosition;
	bool canScroller;
	float scrollerTimer;

	float FrameSample =0.02f;

	public float currentFrame=0.3f;

	GameObject player;
	Rigidbody playerRigidbody;

	Transform myTransform;
	string levelname;
	// Use this for initialization
	void Awake () {
		myTransform = transform;
		startPosition = myTransform.position;
		levelname = SceneManager.GetActiveScene().name;
		player = GameObject.FindGameObjectWithTag("Player");

		if(player!=null){
			playerRigidbody = player.GetComponentInParent<Rigidbody>();
		}
	}
	
	// Use this for initialization
	void Start () {

		if(SceneManager.GetActiveScene().name!="level9"){		
			StartCoroutine(readyScroll());
		}
		else{
			startScroller();
		}
	}
	
	IEnumerator readyScroll(){

		yield return new WaitForSeconds(2);

		startScroller();		
	}
	
	// Update is called once per frame
	void Update () {

		if(levelname!="level9"){

			if(canScroller){

				// From the default 0.3 the step drops by 0.005 each frame and reaches 0.02 after
				// about 56 frames. The else branch snaps it to FrameSample once it is no longer
				// above it.
				if(FrameSample!=currentFrame){
				

					if(currentFrame> FrameSample){
						currentFrame-=0.005f;
					}
					else{
						currentFrame=FrameSample;
					}
				}

				myTransform.position = startPosition + Vector3.forward * scrollerTimer * scrollSpeed;
				
				// The step is added once per frame and scaled by timeScale, so a zero timeScale
				// freezes the scroll.
				scrollerTimer+=currentFrame* Time.timeScale;
						
			}
		}
		else{
			if(canScroller){
				playerRigidbody.velocity = Vector3.zero;

				myTransform .position = startPosition + Vector3.forward * scrollerTimer * scrollSpeed;
					
				scrollerTimer+=FrameSample;
			}
		}
	}

	public void startScroller(){

		canScroller =true;
	}
	
	public void stopScroller(){

		canScroller =false;
	}
}
