/*
 * Holds a dust effect object and a list of hole objects, and places each one by copying a given
 * world position and rotation onto its transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletImpactStorage {
	
	public GameObject BulletImpactDust;
	
	public List<GameObject> BulletHoles = new List<GameObject>();
	
	/// <summary>
	/// ID indexes BulletHoles directly, so it must lie in 0..Count-1 or the list indexer throws.
	/// </summary>
	public void SetBulletHoleRotPos(int ID, Vector3 Position, Quaternion Rotation) {
		BulletHoles[ID].transform.position = Position;
		BulletHoles[ID].transform.rotation = Rotation;
	}
	
	public void SetBulletImpactDustRotPos(Vector3 Position, Quaternion Rotation) {
		BulletImpactDust.transform.position = Position;
		BulletImpactDust.transform.rotation = Rotation;
	}
}
