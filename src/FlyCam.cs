using UnityEngine;

public class FlyCam : MonoBehaviour
{
	//Which Way Point We Are Currently On
	int currentWaypoint = 0;
	//The Speed We Rotate At
	public float rotateSpeed = 1.0f;
	//The Speed We Move At
	public float moveSpeed = 10.0f;
	//The Max Range We Can Get To The Waypoint, Before Moving To The Next Waypoint
	public float magnitudeMax = 10.0f;
	
	
	/// <summary>
	/// Reads the static WaypointCam.waypoints, so WaypointCam.Awake must have filled it before this
	/// runs. Otherwise Length is read from a null array.
	/// </summary>
	void Update () 
	{
		//If We Have Waypoints, We Check For Position
		if(WaypointCam.waypoints.Length > 0)
		{
			//Look At The Next Target
			Vector3 relativePos = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x,WaypointCam.waypoints[currentWaypoint].position.y,WaypointCam.waypoints[currentWaypoint].position.z)); 
			Vector3 targetPos = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x,WaypointCam.waypoints[currentWaypoint].position.y,WaypointCam.waypoints[currentWaypoint].position.z); 
			Quaternion targetDir = Quaternion.LookRotation(targetPos - transform.position);
			// Each frame turns a fraction of the remaining angle. With rotateSpeed 1 at 60 fps,
			// that is about 1/60 per frame.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetDir, Time.deltaTime * rotateSpeed); 
			
			//Move Towards The Next Target
			Vector3 direction = transform.TransformDirection(Vector3.forward);
			// The camera moves along its current facing rather than straight at the target, so it
			// curves in as it turns.
			transform.position += direction * moveSpeed * Time.deltaTime;
		
			//If We Near The Target, Select The Next Waypoint On The List
			if(relativePos.magnitude < magnitudeMax)
			{
				// Wrapping to 0 makes the path loop forever.
				currentWaypoint++;
				//When We Reach The End Of The List
				if(currentWaypoint >= WaypointCam.waypoints.Length)
				{
					//Go Back To The Start
					currentWaypoint = 0;
				}
			}
		}

	}
}  
