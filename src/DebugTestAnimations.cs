/*
 * Pressing T queues the animation named in ReqAnimation on this object.
 */
using UnityEngine;

public class DebugTestAnimations : MonoBehaviour {

	public string ReqAnimation="T-pose";
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.T))
		{
			animation.PlayQueued(ReqAnimation);
		}
	}
		
}
