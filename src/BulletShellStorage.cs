/*
 * Holds one dust object plus parallel-purpose lists of bullet and shell objects, and positions any
 * of them by writing a world position and rotation to its transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletShellStorage {
	
	public GameObject BulletDust;
	
	public List<GameObject> Bullet = new List<GameObject>();
	public List<GameObject> Shell = new List<GameObject>();
	
	/// <summary>
	/// ID is a direct list index, valid from 0 to Count-1, and the same rule holds for
	/// SetShellRotPos.
	/// </summary>
	public void SetBulletRotPos(int ID, Vector3 Position, Quaternion Rotation) {
		Bullet[ID].transform.position = Position;
		Bullet[ID].transform.rotation = Rotation;
	}
	
	public void SetShellRotPos(int ID, Vector3 Position, Quaternion Rotation) {
		Shell[ID].transform.position = Position;
		Shell[ID].transform.rotation = Rotation;
	}
	
	public void SetDustRotPos(Vector3 Position, Quaternion Rotation) {
		BulletDust.transform.position = Position;
		BulletDust.transform.rotation = Rotation;
	}
}
