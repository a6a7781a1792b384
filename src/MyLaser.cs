/*
 * Drives a laser arc from this object through two control points to either a screen-end marker or
 * nearby enemies. It keeps an ordered list of transforms and damages enemies that are in range. An
 * outside caller passes enemies to checkBullet, which rebuilds that list and deals damage. Each
 * LateUpdate re-aims the end marker, repositions c1 and c2 through CalculateMiddlePoint, and
 * copies the list's positions into the arc's shape points. Awake must run before Initialize, since
 * it creates the list and finds the marker.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MyLaser : MonoBehaviour
{
	public GameObject arcPrefab;
	private Transform endPoint;
	private	Vector3 endPosition = Vector3.zero;
	public Transform c1;
	public Transform c2;
	public Transform end;
	private	List<Transform> laserTrans;
	[HideInInspector]
	public	ArcReactor_Arc	currentArc;
	public	Transform globalSpaceTransform;
	public	int attackPoint = 5;
	private int attackp;
	private	bool	isLowpower	=	false;
	private	bool	isPlaying;

	void Awake ()
	{
		laserTrans = new List<Transform>();
		// The "ScreenEnd" object's position is where the end marker rests while no enemy is
		// targeted.
		endPoint = GameObject.FindGameObjectWithTag ("ScreenEnd").transform;
	}

	void Start ()
	{
		// attackp is the damage actually dealt; checkBullet scales it down while time is slowed.
		attackp = attackPoint;
		Initialize ();
	}
    
	void Initialize ()
	{
		end.position = endPoint.position;
		laserTrans.Clear ();
		// List order matters: entry 0 is the laser origin, and LateUpdate copies the entries into
		// the arc in this order.
		laserTrans.Add(this.transform);
		laserTrans.Add(c1);
		laserTrans.Add(c2);
		laserTrans.Add(end);   
	}
    
	public void checkBullet (List<Transform> enemyList)
	{
		if (enemyList.Count != 0) 
		{
			for (int i = 0; i < enemyList.Count; i++) 
			{
				if (Mathf.Abs (enemyList [i].position.x - this.transform.position.x) < 4) {
					// While an enemy is within 4 units on x, the end marker is dropped so the arc
					// finishes on enemies instead.
					laserTrans.Remove (end);
					if (!laserTrans.Contains (enemyList [i])) {
						if (laserTrans.Count < 4) {
							laserTrans.Add (enemyList [i]);
						} else {
							int index = laserTrans.Count - i;
							if (index >= 0 && index < laserTrans.Count) {
								laserTrans.Insert (index, enemyList [i]);
							}
						}
					}

					if (Time.timeScale < 1.0f) {
						if (!isLowpower) {
							isLowpower = true;
							// Computed once on entering slow time, guarded by isLowpower; e.g.
							// attackPoint 5 at timeScale 0.1 gives 0.5, cast to 0, then clamped to
							// 1.
							attackp = (int)(attackPoint * Time.timeScale) < 1 ? 1 : (int)(attackPoint * Time.timeScale);
						}
					} else {
						isLowpower = false;
						attackp = attackPoint;
					}

					enemyList [i].GetComponent<DarkTonic.CoreGameKit.Killable> ().TakeDamage (attackp);
				
				} else {
					if (laserTrans.Contains (enemyList [i])) {
						laserTrans.Remove (enemyList [i]);
					}
					// The end marker comes back only while the list has fewer than its base four
					// entries.
					if (laserTrans.Count < 4) {
						end.position = endPoint.position;
						laserTrans.Add(end);
					}
				}

				// Drops inactive targets; the j-- keeps the next element from being skipped after
				// RemoveAt.
				for (int j = 0; j < laserTrans.Count; j++) {
					if(!laserTrans[j].gameObject.activeSelf)
					{
						laserTrans.RemoveAt(j);
						j--;
					}
				}
			}

		} 

		// The sound plays on every call, even with no enemies, unless time is stopped.
		if (Time.timeScale != 0) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound ("laser");
		}
	}
    
	void LateUpdate ()
	{
		if (laserTrans == null) {
			Debug.Log ("laserTrans == null");
		}

		// The end marker keeps this object's x but takes the y and z of the last list entry.
		endPosition.Set (transform.position.x, laserTrans [laserTrans.Count - 1].position.y, laserTrans [laserTrans.Count - 1].position.z);
		end.position = endPosition;

		CalculateMiddlePoint (end.position, transform.position);

		// Reuses an arc already under globalSpaceTransform when there is one; otherwise it
		// instantiates the prefab once.
		if (currentArc == null && laserTrans.Count > 1) {
			
			if (globalSpaceTransform == null || globalSpaceTransform.GetComponentInChildren<ArcReactor_Arc> () == null) {
				GameObject go = Instantiate (arcPrefab);
				currentArc = go.GetComponent<ArcReactor_Arc> ();
				if (globalSpaceTransform != null) {
					go.transform.parent = globalSpaceTransform;
				}
			} else {
				currentArc = globalSpaceTransform.GetComponentInChildren<ArcReactor_Arc> ();	
			}
		} 


		if (currentArc != null) {

			if (currentArc.shapePoints.Length != laserTrans.Count) {
				// Resized to at least 2 points.
				Array.Resize(ref currentArc.shapePoints, Mathf.Max(laserTrans.Count, 2));
			}
            
			currentArc.shapePoints[0] = transform.position;
			for (var i = 1; i < laserTrans.Count; i++) {
				currentArc.shapePoints[i] = laserTrans[i].position;
			}
		}

	}

	void CalculateMiddlePoint (Vector3 tarPoint, Vector3 startPoint)
	{
		float differenceY = tarPoint.y - startPoint.y;
		float differenceX = tarPoint.x - startPoint.x;
		float x1;
		float y1;
		float z1;
		float x2;
		float y2;
		float z2;
		Vector3 middlePoint1 = Vector3.zero;
		Vector3 middlePoint2 = Vector3.zero;

		// Target less than 2 above and more than 0.5 aside: e.g. start (0,0,0), target (3,1,0)
		// gives c1 (0,1,1) and c2 (-5,1,0), on the far side of the start.
		if ((differenceY < 2 && Mathf.Abs (differenceX) > 0.5f)) 
		{
			if (differenceX < 0) {
				x2 = startPoint.x + (startPoint.x - tarPoint.x) + 2;
			} else {
				x2 = startPoint.x - (tarPoint.x - startPoint.x + 2);
			}
			x1 = startPoint.x;
			z2 = tarPoint.z + (tarPoint.z - startPoint.z) + 1;
			z1 = startPoint.z;
			y1 = tarPoint.y;
			y2 = tarPoint.y;
			middlePoint1.Set (x1, y1, z2);
			c1.position = middlePoint1;

			middlePoint2.Set (x2, y2, z1);
			c2.position = middlePoint2;
		} else {
			// E.g. start (0,0,0), target (6,5,3): c1 = (-2,5,1) and c2 = (9,5,2), bowing outward
			// past both ends.
			float	distanceX	=	Mathf.Abs (tarPoint.x - startPoint.x);
			if (tarPoint.x < startPoint.x) 
			{
				x1 = startPoint.x + distanceX /3;
				x2 = tarPoint.x - distanceX/2;
			} 
			else{
				x1 = startPoint.x - distanceX/3;
				x2 = tarPoint.x + distanceX/2;
			}
			z1 = startPoint.z + (tarPoint.z - startPoint.z)/3;
			z2 = tarPoint.z- (tarPoint.z - startPoint.z)/3;
			y1 = tarPoint.y;
			y2 = tarPoint.y;
			middlePoint1.Set (x1, y1, z1);
			c1.position = middlePoint1;

			middlePoint2.Set (x2, y2, z2);
			c2.position = middlePoint2;
		}
	}
    
	/// <summary>
	/// Resets the list to its four base entries and returns the end marker to the screen end.
	/// </summary>
	public void unequipWeapon()
	{
		Initialize ();
	}
}
