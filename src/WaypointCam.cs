using UnityEngine;

/// <summary>
/// GetComponentsInChildren includes this object's own Transform. The parent is therefore also the
/// first waypoint.
/// </summary>
public class WaypointCam : MonoBehaviour
{
	//The Path We Want The Objects To Follow 
	public static Transform[] waypoints; 
	//The Color We Show On Editor For Easy Access
	public Color WaypointsColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	//Turn OFf Gizmos If Level, Sometimes Gets RIDICULOUS
	public bool draw = true;
	
	// Use this for initialization
	void Awake () 
	{
		//Find All The Transforms On The Bultin Script
		waypoints = gameObject.GetComponentsInChildren<Transform>();
	}
	
	/// <summary>
	/// Refills the static array while drawing, so moved or added child waypoints show in the editor
	/// without entering play mode.
	/// </summary>
	void OnDrawGizmos()
	{
		if(draw == true)
		{
		//Find All The Transforms On The Bultin Script
		waypoints = gameObject.GetComponentsInChildren<Transform>();
		//Draw Each Waypoint And Their Size
		foreach(Transform waypoint in waypoints)
		{
			Gizmos.color = WaypointsColor;
			Gizmos.DrawSphere(waypoint.position, 1.0f);
			Gizmos.color = WaypointsColor;
			Gizmos.DrawWireSphere(waypoint.position, 6.0f);
		}
		}
	}
}  
