/*
 * Runs a step-by-step on-screen tutorial for level 0 of the Beach and Soldier modes, checked once
 * per frame in Update. A step counter and a timer decide which prompt text and which animation
 * object are shown. Some steps advance after a delay, while others wait until the player turns the
 * camera or enters aim mode. StepComplete moves to the next step, and ResetTutorial returns
 * everything to step 1 with the label cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so with several instances the last one to wake is kept.
	/// </summary>
	public static TutorialManager Instance;

	public UILabel TutorialLabel;

	/// <summary>
	/// Indexed by the IDs passed to SetTutorialAnimation; the IDs used here are 0 to 5, and -1
	/// hides every object.
	/// </summary>
	public List<GameObject> TutorialAnimations = new List<GameObject>();

	/// <summary>
	/// After step 7 this becomes 8, which no case matches, so the tutorial sits idle until
	/// ResetTutorial.
	/// </summary>
	private int CurrentTutorialStep = 1;
	/// <summary>
	/// Seconds since the last step finished; each step compares it with its own delay before
	/// acting.
	/// </summary>
	private float TimeSinceLastTutorialComplete = 0;

	/// <summary>
	/// Splits a waiting step in two: the first frame shows the prompt, and later frames check for
	/// the player's action.
	/// </summary>
	private bool IsWaitingOnUser = false;

	/// <summary>
	/// Degrees the camera has turned during step 1.
	/// </summary>
	private float TotalCamMovement = 0;
	/// <summary>
	/// Saved at the end of each handled frame so that step 1 can measure how far the camera turned
	/// in one frame.
	/// </summary>
	private Quaternion MainCamRotLastFrame = Quaternion.identity;
	
	void Awake()
	{
		Instance = this;
	}

	void Update()
	{

		switch (GamemodeManager.Instance.CurrentMode)
		{
			case GamemodeManager.Modes.Beach:
				switch (GamemodeManager.Instance.CurrentLevel)
				{
					//Beach 00
					case 0:
						Transform camTransform = GameCameraManager.Instance.MainCamera.transform;
						TimeSinceLastTutorialComplete += Time.deltaTime;

						// An early return skips the rotation save below.
						switch (CurrentTutorialStep)
						{
							case 1:
								if (TimeSinceLastTutorialComplete < 0.5f)
									return;

								if (!IsWaitingOnUser)
								{
									TutorialLabel.text = "Swipe the screen to move your sniper!";
									SetTutorialAnimation(0);

									IsWaitingOnUser = true;
								}
								else
								{
									// Angle in degrees between this frame and the last one; for
									// example, turning 2 degrees a frame reaches 10 after 5
									// frames.
									TotalCamMovement += Quaternion.Angle(camTransform.rotation, MainCamRotLastFrame);

									if (TotalCamMovement >= 10)
										StepComplete();
								}
								break;
							case 2:
								if (TimeSinceLastTutorialComplete < 1)
									return;

								TutorialLabel.text = "The radar will help you find your targets";
								SetTutorialAnimation(1);

								StepComplete();
								break;
							case 3:
								if (TimeSinceLastTutorialComplete < 4)
									return;

								// If neither control method is selected, the label keeps the radar
								// prompt.
								if (GamemodeManager.Instance.SelectedControlMethod == GamemodeManager.ControlMethods.Joystick)
									TutorialLabel.text = "Drag the joystick to walk around";

								if (GamemodeManager.Instance.SelectedControlMethod == GamemodeManager.ControlMethods.Buttons)
									TutorialLabel.text = "Tap and hold these buttons to walk around";

								SetTutorialAnimation(4);
								StepComplete();
								break;
							case 4:
								if (TimeSinceLastTutorialComplete < 5)
									return;

								if (!IsWaitingOnUser)
								{
									TutorialLabel.text = "Tap the aim button to look down your scope";
									SetTutorialAnimation(2);

									IsWaitingOnUser = true;
								}
								else
								{
									if (GameCameraManager.Instance.AimMode)
										StepComplete();
								}
								break;
							case 5:
								// There is no delay here: the prompt is shown on one frame and the
								// step completes on the next, so the zoom text stays up until step
								// 6 replaces it.
								if (!IsWaitingOnUser)
								{
									TutorialLabel.text = "Drag this bar to adjust your zoom level";
									SetTutorialAnimation(5);

									IsWaitingOnUser = true;
								}
								else
								{
									StepComplete();
								}
								break;
							case 6:
								// This only waits while the player is still aiming; leaving aim
								// mode advances at once.
								if (TimeSinceLastTutorialComplete < 5 && GameCameraManager.Instance.AimMode)
									return;

								TutorialLabel.text = "The level will end when all targets have been taken down!";
								SetTutorialAnimation(-1);

								StepComplete();
								break;
							case 7:
								if (TimeSinceLastTutorialComplete < 5)
									return;

								TutorialLabel.text = string.Empty;
								StepComplete();
								break;
						}
						MainCamRotLastFrame = camTransform.rotation;
						break;
				}
				break;

			// Mirrors the Beach flow with different texts and delays, no joystick step, and a fire
			// prompt that uses animation 3.
			case GamemodeManager.Modes.Soldier:
				switch (GamemodeManager.Instance.CurrentLevel)
				{
					//Soldier 00
					case 0:
						Transform camTransform = GameCameraManager.Instance.MainCamera.transform;
						TimeSinceLastTutorialComplete += Time.deltaTime;

						switch (CurrentTutorialStep)
						{
							case 1:
								if (TimeSinceLastTutorialComplete < 0.5f)
									return;

								if (!IsWaitingOnUser)
								{
									TutorialLabel.text = "Swipe the screen to move your sniper!";
									SetTutorialAnimation(0);

									IsWaitingOnUser = true;
								}
								else
								{
									TotalCamMovement += Quaternion.Angle(camTransform.rotation, MainCamRotLastFrame);

									if (TotalCamMovement >= 10)
										StepComplete();
								}
								break;
							case 2:
								if (TimeSinceLastTutorialComplete < 1)
									return;

								TutorialLabel.text = "Check your radar to locate your targets!";
								SetTutorialAnimation(1);

								StepComplete();
								break;
							case 3:
								if (TimeSinceLastTutorialComplete < 4)
									return;

								TutorialLabel.text = "Turn the sniper to look at your target!";
								StepComplete();
								break;
							case 4:
								if (TimeSinceLastTutorialComplete < 2)
									return;

								if (!IsWaitingOnUser)
								{
									TutorialLabel.text = "Tap the aim button to look down your scope";
									SetTutorialAnimation(2);

									IsWaitingOnUser = true;
								}
								else
								{
									if (GameCameraManager.Instance.AimMode)
										StepComplete();
								}
								break;
							case 5:
								if (TimeSinceLastTutorialComplete < 1)
									return;

								TutorialLabel.text = "Line up your shot and tap the fire button to make the shot!";
								SetTutorialAnimation(3);
								StepComplete();
								break;
							case 6:
								if (TimeSinceLastTutorialComplete < 4)
									return;

								TutorialLabel.text = "The level will end when all targets have been taken down!";
								SetTutorialAnimation(-1);

								StepComplete();
								break;
							case 7:
								if (TimeSinceLastTutorialComplete < 4)
									return;

								TutorialLabel.text = string.Empty;
								StepComplete();
								break;
						}
						MainCamRotLastFrame = camTransform.rotation;
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Activates only the object at index ID; -1 or any out-of-range ID deactivates all of them.
	/// </summary>
	private void SetTutorialAnimation(int ID)
	{
		for (int i = 0; i < TutorialAnimations.Count; i++)
			TutorialAnimations[i].SetActive(ID == i ? true : false);
	}

	/// <summary>
	/// Unlike StepComplete, this also clears the camera total and hides the animations.
	/// </summary>
	public void ResetTutorial()
	{
		TimeSinceLastTutorialComplete = 0;
		CurrentTutorialStep = 1;
		SetTutorialAnimation(-1);
		IsWaitingOnUser = false;
		TotalCamMovement = 0;

		TutorialLabel.text = string.Empty;
	}

	/// <summary>
	/// Leaves TotalCamMovement alone, since only step 1 reads it.
	/// </summary>
	private void StepComplete()
	{
		TimeSinceLastTutorialComplete = 0;
		CurrentTutorialStep += 1;
		IsWaitingOnUser = false;
	}
}
