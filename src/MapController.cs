using UnityEngine;
using System.Collections.Generic;
using DarkTonic.CoreGameKit;

/// <summary>
/// Spawns ground pieces from the pool and chains each one onto the end of the previous piece along
/// local z, keeping separate chains for normal/boss pieces and for the long map.
/// </summary>
public class MapController : MonoBehaviour {

	public List<Transform> normalMap =new List<Transform>();
	
	public List<Transform> bossMap = new List<Transform>();
	
	public Transform LongMap;
	public float startMapPoint;

    public float startLongMapPoint;
	
	[HideInInspector]
	public List<Transform> currentMap = new List<Transform>();
	
	[HideInInspector]
	public List<Transform> currentLongMap = new List<Transform>();
	
	public Transform WayMap;
	
	int selectedGroundIndex;

    Vector3 basePosition =new Vector3(0,-5,0);
    Vector3 tempPosition = new Vector3(0,0,0);
	int wayIndex = 0;
	
	int longWayIndex = 0;

	Transform mapObject;
	public int startWayCount = 3;

	// Lays the first pieces of both chains when the level starts; each piece's groundDestroyer then
	// chains the next onto the last one, still in view.
	void Start () {
		for (int i = 0; i < startWayCount; i++) {
			CreateNewWay (MapType.NormalMap);
			CreateNewWay (MapType.LongMap);
		}
	}
	
	/// <summary>
	/// A BossMap piece is placed once and mapType is then switched to NormalMap, so the LongMap
	/// branch below never runs in that same call. Nothing is spawned for normal or boss pieces
	/// while normalMap is empty.
	/// </summary>
	public void CreateNewWay (MapType mapType){

        if(normalMap.Count!=0){
            //for normalmap
            if(mapType==MapType.NormalMap){
			
                //Random normal map 
                selectedGroundIndex =Random.Range(0,normalMap.Count);
                //Spawn object
                mapObject = PoolBoss.Spawn (normalMap[selectedGroundIndex],basePosition, Quaternion.identity,WayMap);
                //Get map info
                MapInfo mapInfo = mapObject.GetComponent<MapInfo>();
                //Check if this way is not first way
                //1.Get map info from current ground
                //2.Get zposition from up point
                if(wayIndex!=0){
                    // currentMap[wayIndex-1] is the last piece added, so the new piece starts
                    // where that piece's upPoint sits in WayMap space. This assumes wayIndex still
                    // matches currentMap.Count.
                    MapInfo currentWayMapInfo = currentMap[wayIndex-1].GetComponent<MapInfo>();
                    // For the very first piece, the startMapPoint value from the inspector is kept
                    // as the start.
                    startMapPoint = WayMap.worldToLocalMatrix.MultiplyPoint(currentWayMapInfo.upPoint.position).z;
                }
			
                // Normal pieces are offset by the absolute world z of downPoint, while boss pieces
                // below use upPoint z instead. Both offsets are read while the piece still sits at
                // basePosition.
                tempPosition.Set(0,mapObject.position.y,startMapPoint+Mathf.Abs(mapInfo.downPoint.position.z));
                mapObject.localPosition=tempPosition;
			
                //Add map to list
                currentMap.Add(mapObject);
                // Turns on the destroyer's periodic check only after the piece is placed, running
                // every 1.5 s starting 1.5 s from now.
                mapObject.GetComponent<groundDestroyer>().canBeDestroyed =true;
                mapObject.GetComponent<groundDestroyer>().InvokeRepeating("CheckStatus",1.5f,1.5f);
                wayIndex++;
			
            }
            else if(mapType==MapType.BossMap){
                //Random boss map 
                selectedGroundIndex =Random.Range(0,bossMap.Count);
                //Spawn object
                mapObject = PoolBoss.Spawn (bossMap[selectedGroundIndex],basePosition, Quaternion.identity,WayMap);
                mapObject.parent = WayMap;
                //Get map info
                MapInfo mapInfo = mapObject.GetComponent<MapInfo>();
                //Check if this way is not first way
                //1.Get map info from current ground
                //2.Get zposition from up point
                if(wayIndex!=0){
                    MapInfo currentWayMapInfo = currentMap[wayIndex-1].GetComponent<MapInfo>();
                    startMapPoint = WayMap.worldToLocalMatrix.MultiplyPoint(currentWayMapInfo.upPoint.position).z;
                }
			
                tempPosition.Set(0,mapObject.position.y,startMapPoint+mapInfo.upPoint.position.z);
                mapObject.localPosition=tempPosition;
			
                //Add map to list
                currentMap.Add(mapObject);
                mapType =MapType.NormalMap;
                mapObject.GetComponent<groundDestroyer>().canBeDestroyed =true;
                mapObject.GetComponent<groundDestroyer>().InvokeRepeating("CheckStatus",1.5f,1.5f);
                wayIndex++;
            }
		
        }
		

		//Create map with different position 
		if(mapType==MapType.LongMap &&LongMap!=null){
			
			//Spawn object
			mapObject = PoolBoss.Spawn (LongMap,LongMap.localPosition, Quaternion.identity,LongMap.parent);
			
			//Get map info
			MapInfo mapInfo = mapObject.GetComponent<MapInfo>();
			
			//Check if this way is not first way
			//1.Get map info from current ground
			//2.Get zposition from up point
			if(longWayIndex!=0){
				// The long map chains only onto earlier long pieces, measured in LongMap.parent
				// space rather than WayMap space.
				MapInfo currentWayMapInfo = currentLongMap[longWayIndex-1].GetComponent<MapInfo>();
                startLongMapPoint = LongMap.parent.worldToLocalMatrix.MultiplyPoint(currentWayMapInfo.upPoint.position).z;
			}
			
            tempPosition.Set(0,mapObject.position.y,startLongMapPoint+mapInfo.upPoint.position.z);
            mapObject.localPosition=tempPosition;
			
			//Add map to list
			currentLongMap.Add(mapObject);
			mapObject.GetComponent<groundDestroyer>().canBeDestroyed =true;
            mapObject.GetComponent<groundDestroyer>().InvokeRepeating("CheckStatus",1.5f,1.5f);
            longWayIndex++;
			
		}
		
		
	}
	


}
