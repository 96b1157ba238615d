/*
 * Each frame resets the object's up direction to world up, so earlier tilt never persists.
 */
using UnityEngine;

public class KeepUpright : MonoBehaviour
{
	void Update ()
	{
		//---------------------------------------------------------------//
		//FORCE ALIGNMENT ON UP AXIS
		
		transform.up = Vector3.up;
		
		//---------------------------------------------------------------//
	}
}
