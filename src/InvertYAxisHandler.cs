/*
 * Copies the on/off state of the UIToggle on this object into the camera manager's vertical
 * inversion flag each time OptionChanged is invoked.
 */
using UnityEngine;

public class InvertYAxisHandler : MonoBehaviour
{	
	//---------------------------------------------------------------//
	
	#region Variables

	//---------------------------------------------------------------//
	
	UIToggle SelfToggle;
	
	#endregion
	
	#region Awake
	
	/// <summary>
	/// The toggle is cached once here, so OptionChanged needs a UIToggle on the same object.
	/// </summary>
	void Awake()
	{
		//---------------------------------------------------------------//
		//SETUP HANDLERS
		
		SelfToggle = GetComponent<UIToggle>();
		
		//---------------------------------------------------------------//
	}
	
	#endregion
	
	#region OptionChanged
	
	/// <summary>
	/// Assigns the toggle's current value rather than flipping the flag, so repeated calls in the
	/// same state leave it unchanged.
	/// </summary>
	public void OptionChanged()
	{
		//---------------------------------------------------------------//
		//SET CAMERA TO INVERTED
	
		GameCameraManager.Instance.InvertY = SelfToggle.value;
		
		//---------------------------------------------------------------//
	}
	
	#endregion
}
