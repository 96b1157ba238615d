/*
 * Each visible frame, copies the world positions of two transform lists into two line renderers,
 * vertex i following transform i.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateSelfRopePositions : MonoBehaviour {
	public LineRenderer LeftLineRenderer, RightLineRenderer;
	public List<Transform> LeftRopeTransforms = new List<Transform>(), RightRopeTransforms = new List<Transform>();
	/// <summary>
	/// Starts false, so nothing updates until Unity reports this object's renderer visible.
	/// </summary>
	bool VisibleByCam;


	void OnBecameVisible(){
		VisibleByCam = true;
	}


	void OnBecameInvisible(){
		VisibleByCam = false;
	}


	// Update is called once per frame
	void Update () {
		if (!VisibleByCam)
			return;
		
		// Each renderer's position count must cover its list's length.
		for (int i = 0; i < LeftRopeTransforms.Count; i++) {
			LeftLineRenderer.SetPosition (i, LeftRopeTransforms[i].position);
		}
		
		for (int i = 0; i < RightRopeTransforms.Count; i++) {
			RightLineRenderer.SetPosition (i, RightRopeTransforms[i].position);
		}
	}
}
