/*
 * Turns the camera rigidbody by dragging. Drag deltas, divided by the UI root's pixel adjustment,
 * change pitch and yaw, and pitch is kept between -80 and 35 degrees.
 */
using UnityEngine;

public class DragMoveCam : MonoBehaviour {

	public UIRoot SelfUIRoot;
	public Rigidbody MainCamera;
	private Vector3 CurCamRotation;
	
	private bool HasDragStarted = false;
	private Vector2 DragStartOffset = Vector2.zero;
	
	void OnEnable()
	{
		CurCamRotation = MainCamera.transform.rotation.eulerAngles;
		// DeltaAngle maps a pitch such as 350 to -10, so the -80..35 clamp works on signed angles.
		CurCamRotation.x = Mathf.DeltaAngle(0f, CurCamRotation.x);
	}
	
	void OnDrag (Vector2 Delta)
	{
		CurCamRotation += new Vector3(Delta.y / SelfUIRoot.pixelSizeAdjustment,-(Delta.x / SelfUIRoot.pixelSizeAdjustment),0);
		
		CurCamRotation = new Vector3(Mathf.Clamp(CurCamRotation.x,-80,35),CurCamRotation.y,CurCamRotation.z);
		
		MainCamera.MoveRotation(Quaternion.Euler(CurCamRotation));
		
	}

}
