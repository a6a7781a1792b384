/*
 * Inspector-set end points, type and box references for one map piece.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour {
	
	public Transform upPoint;
	public Transform downPoint;
	
	public MapType maptype;
	
	public Transform MissleBox;
	
	public Transform starBox;

}
