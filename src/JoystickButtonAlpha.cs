/*
 * Animates an on-screen joystick. Until its first touch, the button sprite pulses in scale between
 * 1 and 1.1. After a touch, the button and background fade toward 40% of their starting alpha once
 * the finger lifts. JoystickTouched and JoystickStopTouched set the touch state, and Update
 * applies the pulse or the fade each frame. Each enable resets the pulse and restores the alpha
 * values captured in Awake.
 */
using UnityEngine;

public class JoystickButtonAlpha : MonoBehaviour
{	
	//---------------------------------------------------------------//
	
	#region Variables

	//---------------------------------------------------------------//
	
	public static JoystickButtonAlpha Instance;
	
	/// <summary>
	/// Scale units gained or lost per second; at 0.2, a swing from 1 to 1.1 takes half a second.
	/// </summary>
	public float PulseSpeed = 0.2f;
	
	/// <summary>
	/// Fraction of alpha lost per second; at 0.5, the drop from 1 to the 0.4 floor takes 1.2
	/// seconds.
	/// </summary>
	public float FadeSpeed = 0.5f;
	
	float PulseVal = 1f;
	bool isPulsingUp = true;
	
	float AlphaVal = 1f;
	
	public UISprite JoystickBG;
	
	public UISprite JoystickButton;
	
	public bool hasBeenTouched
	{ get; set; }
	
	/// <summary>
	/// Seconds since the finger lifted; it stays at zero while touched, so the fade waits for
	/// release.
	/// </summary>
	float TimeLastTouched;
	
	bool isBeingTouched = false;
	
	float OrigBGAlpha;
	float OrigBTAlpha;
	
	#endregion
	
	#region Awake
	
	void Awake()
	{
		//---------------------------------------------------------------//
		//SETUP HANDLERS
		
		Instance = this;
		
		// The starting alpha is stored so later fades scale from it instead of compounding on
		// earlier fades.
		OrigBGAlpha = JoystickBG.alpha;
		OrigBTAlpha = JoystickButton.alpha;
		
		//---------------------------------------------------------------//
	}
	
	#endregion
	
	#region OnEnable
	
	void OnEnable()
	{
		hasBeenTouched = false;
		PulseVal = 1f;
		isPulsingUp = true;
		 
		JoystickButton.transform.localScale = new Vector3(PulseVal, PulseVal, PulseVal);
		JoystickBG.alpha = OrigBGAlpha;
		JoystickButton.alpha = OrigBTAlpha;
	}
	
	#endregion
	
	#region Update
	
	void Update()
	{
		if(!hasBeenTouched)
		{
			float Speed = PulseSpeed * Time.deltaTime;
			PulseVal = isPulsingUp ? ((PulseVal + Speed >= 1.1f) ? 1.1f : PulseVal + Speed) : ((PulseVal - Speed <= 1f) ? 1f : PulseVal - Speed);
			
			JoystickButton.transform.localScale = new Vector3(PulseVal, PulseVal, PulseVal);
			if(PulseVal >= 1.1f)
			{
				isPulsingUp = false;
			}
			else if (PulseVal <= 1f)
			{
				isPulsingUp = true;
			}	
		}
		else
		{		
			if(!isBeingTouched)
			{
				TimeLastTouched += Time.deltaTime;
			}
			if(TimeLastTouched > 0f)
			{
				if(AlphaVal > 0.2f)
				{
					float Speed = FadeSpeed * Time.deltaTime;
					AlphaVal = (AlphaVal - Speed <= 0.4f) ? 0.4f : AlphaVal - Speed;
					
					JoystickButton.alpha = OrigBTAlpha * AlphaVal;
					JoystickBG.alpha = OrigBGAlpha * AlphaVal;	
				}
			}		
		}
	}
	
	#endregion
	
	//---------------------------------------------------------------//
	//JoystickTouched
	//This is called when the joystick is touched to bring it to full alpha
	public void JoystickTouched()
	{
		if(!hasBeenTouched)
		{
			hasBeenTouched = true;
			JoystickButton.transform.localScale = Vector3.one;
		}
		
		// Every touch, not only the first, restores full alpha and restarts the fade.
		JoystickButton.alpha = OrigBTAlpha;
		JoystickBG.alpha = OrigBGAlpha;		
		TimeLastTouched = 0f;
		AlphaVal = 1f;
		isBeingTouched = true;			
	}
	
	//---------------------------------------------------------------//
	//JoystickStopTouched
	//This is called to alert the script to the fact that it need to fade away
	public void JoystickStopTouched()
	{
		isBeingTouched = false;
	}
}
