/*
 * Drives a two-position slider that switches between button and joystick control. A click, or the
 * release of a drag, sets a target of 0 or 1. Update then eases the slider toward that target, and
 * on arrival the choice is saved to PlayerPrefs and pushed to GamemodeManager. Start reads
 * GamemodeManager's current method to set the first slider position and label.
 */
using UnityEngine;

public class ControlSwitchHandler : MonoBehaviour {
	public UILabel SelectedControlLabel;
	private UISlider SelfSlider;
	private bool WantToLerp = false;
	private int TargetValue=0;
	int TargetValuePrePress=0;
	
	void Awake()
	{
		SelfSlider = GetComponent<UISlider>();
	}

	void Start () 
	{
		LoadControlMethod();
	}

	void OnClick()
	{
		// If releasing a drag already changed the target, the click is ignored so it does not flip
		// the choice back.
		if (TargetValuePrePress==TargetValue)
		{
			TargetValue = (TargetValue==1) ? 0:1;
			WantToLerp = true;
		}
	}
	
	void LoadControlMethod()
	{
		switch (GamemodeManager.Instance.SelectedControlMethod)
		{
		case(GamemodeManager.ControlMethods.Buttons):
			SelfSlider.value = 0;
			TargetValue = 0;
			break;
		case(GamemodeManager.ControlMethods.Joystick):
			SelfSlider.value = 1;
			TargetValue = 1;
			break;
		}
		
		switch (TargetValue)
		{
		case(0):
			SelectedControlLabel.text = "(Buttons)";
			break;
		case(1):
			SelectedControlLabel.text = "(Joystick)";
			break;
		}
		
		GamemodeManager.Instance.UpdateControlMethod();
		
	}
	
	void OnPress(bool IsDown)
	{
		if (!IsDown)
		{
			TargetValue = Mathf.RoundToInt(SelfSlider.value);
			WantToLerp = true;
		}
		else
		{
			TargetValuePrePress = TargetValue;
		}		
	}
	
	void Update()
	{
		if (WantToLerp)
		{
			// Steps 5 units per second toward the target, so a full 0-to-1 sweep takes about 0.2
			// seconds; the clamp lets the value land exactly on 0 or 1 for the equality check.
			SelfSlider.value = Mathf.Clamp( 
				(TargetValue>SelfSlider.value) ? 
				(SelfSlider.value + (RealTime.deltaTime*5)) : 
				(SelfSlider.value - (RealTime.deltaTime*5)), 0.0f, 1.0f);
			
			if (SelfSlider.value==TargetValue)
			{
				WantToLerp=false;
				ValueChanged();
			}		
		}
	}
	
	void ValueChanged()
	{
		switch (TargetValue)
		{
		case(0):
			SelectedControlLabel.text = "(Buttons)";
			break;
		case(1):
			SelectedControlLabel.text = "(Joystick)";
			break;
		}
		
		PlayerPrefs.SetInt("ControlMethod", TargetValue);
		
		GamemodeManager.Instance.SelectedControlMethod = (TargetValue==1) ? (GamemodeManager.ControlMethods.Joystick):(GamemodeManager.ControlMethods.Buttons);
		GamemodeManager.Instance.UpdateControlMethod();
	}
}
