/*
 * Keeps an ordered array of waypoint transforms with a cursor into it. GetNextWayPoint advances
 * the cursor, and WayPointPosition reads the point it is on.
 */
using UnityEngine;

[System.Serializable]
public class WayPath : MonoBehaviour {

	public string owner;
	public Transform[] wayPoints;
	[Tooltip("The value you left here will be the starting waypoint.")]
	public int currentWayPoint;
	public bool wayPointsLeft;

	public bool vanishAfterWayPath;
	public bool loop;

	public void GetNextWayPoint(){
		// With 3 points at index 2 and no loop, the index stays 2 and wayPointsLeft becomes false.
		if (wayPoints.Length - 1 > currentWayPoint){
			currentWayPoint += 1;
			wayPointsLeft = true;
		}else if (loop){
			currentWayPoint = 0;
			wayPointsLeft = true;
		}else{
			wayPointsLeft = false;
		}
	}

	public Vector3 WayPointPosition{
		get{return wayPoints[currentWayPoint].position;}
	}
}
