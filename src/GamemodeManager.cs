/*
 * Holds the current game mode, level and saved progress, read from PlayerPrefs in Awake, through a
 * static Instance. Start asynchronously loads the two map prefabs. SetMode records the mode and
 * runs LoadMode, which can instantiate and activate the matching map and then sets the skybox and
 * movement controls for that mode. AllowMovement and UpdateControlMethod show either the joystick
 * or the buttons according to the selected control method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamemodeManager : MonoBehaviour {
	
	public static GamemodeManager Instance;
	
	public enum Modes {None, Soldier, Zombie, Beach};
	public Modes CurrentMode {get;private set;}
	
	public GameObject Joystick;
	public GameObject Buttons;
	public GameObject JumpBtn;
	/// <summary>
	/// Buttons is 0 and Joystick is 1, matching the integer stored under the ControlMethod key.
	/// </summary>
	public enum ControlMethods {Buttons, Joystick};
	public ControlMethods SelectedControlMethod {
		get;
		set;
	}
	
	public GameObject MapZone1;
	public GameObject MapZone2;
	
	/// <summary>
	/// Started in Start; LoadMode waits on these before instantiating a map.
	/// </summary>
	ResourceRequest MapZone1Resource;
	ResourceRequest MapZone2Resource;
	
	public GameObject AlertObj;
	
	public int CurrentLevel {get;private set;}
	
	public int TotalLevelsUnlocked {
		get;
		set;
	}
	
	public int ZombieHighscore {
		get;
		set;
	}
	
	public int TotalBeachLevelsUnlocked {
		get;
		set;
	}
	
	public bool HasBeenAskedRate {
		get;
		set;
	}
	
	public float MovementSensitivity = 0.5f;
	
	public MapObjectResetManager MapZone1ResetManager {get; private set;}
	public MapObjectResetManager MapZone2ResetManager {get; private set;}
	
	public bool IsBossLevel {
		get;
		private set;
	}
	
	public string LastMissionFailedReason {
		get;
		set;
	}
	
	public bool isInGame {
        get;
        set;
    }
	
	
	void Awake () {
		Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		TotalLevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 0); // 0 = none unlocked
		ZombieHighscore = PlayerPrefs.GetInt("ZombieHighscore", 0);
		TotalBeachLevelsUnlocked = PlayerPrefs.GetInt("BeachLevelsUnlocked", 0); // 0 = none unlocked
		HasBeenAskedRate = PlayerPrefs.GetInt("HasBeenAskedRate", 0) == 1 ? true : false;
		// A stored 1, or no stored value at all, selects Joystick, and any other stored value
		// selects Buttons.
		SelectedControlMethod = (ControlMethods)(PlayerPrefs.GetInt("ControlMethod", 1)==1 ? 1 : 0);
	}
	
	void Start () {
		// With ActivateMap false, LoadMode reaches no yield, so it applies the None setup at once
		// within this call.
		SetMode(Modes.None);
		
		MapZone1Resource = Resources.LoadAsync("Map 1", typeof(GameObject));
		MapZone2Resource = Resources.LoadAsync("Map 2", typeof(GameObject));
	}
	
	public void UpdateBossLevelState() {
		// Outside Beach mode the method returns early and IsBossLevel keeps its previous value.
		if(CurrentMode != Modes.Beach) return;
		IsBossLevel = false;
		// Beach levels 3, 7, 11, 16 and 21 are boss levels; SetLevel does not call this, so it
		// must be called after the level changes.
		switch(CurrentLevel) {
			case 3:
			case 7:
			case 11:
			case 16:
			case 21:
				IsBossLevel = true;
				break;
		}
		AlertObj.SetActive(IsBossLevel);
	}
	
	public void SetMode(Modes ModeID, bool ActivateMap = false) {
		CurrentMode = ModeID;
		StartCoroutine(LoadMode(ActivateMap));
	}
	
	public bool IsCurModeMapActive() {
		bool Result = false;
		switch(CurrentMode) {
			case Modes.Soldier:
			case Modes.Zombie:
				if(MapZone1 != null && MapZone1.activeInHierarchy) {
					Result = true;
				}
				else {
					Result = false;
				}
				break;
			case Modes.Beach:
				if(MapZone2 != null && MapZone2.activeInHierarchy) {
					Result = true;
				}
				else {
					Result = false;
				}
				break;
		}
		return Result;
	}
	
	IEnumerator LoadMode(bool ActivateMap) {
		if(ActivateMap) {
			if(CurrentMode == Modes.Soldier || CurrentMode == Modes.Zombie) {
				// When the needed map is missing or inactive, the coroutine waits one fixed update
				// before checking it.
				if(MapZone1 == null || MapZone1.activeInHierarchy == false) {
					yield return new WaitForFixedUpdate();
				}
			}
			else if(CurrentMode == Modes.Beach) {
				if(MapZone2 == null || MapZone2.activeInHierarchy == false) {
					yield return new WaitForFixedUpdate();
				}
			}
			
			switch(CurrentMode) {
				case Modes.Soldier:
				case Modes.Zombie:
					// Unity's null check also treats a destroyed map as missing.
					if(!MapZone1) {
						while(!MapZone1Resource.isDone) { // makes sure to wait for async resource load to be complete
							yield return null;
						}
						// Two overlapping SetMode calls could both be waiting here, so the map is
						// created only if the other coroutine has not already made it.
						if(MapZone1) break; // another load made it while this one waited
						MapZone1 = Instantiate(MapZone1Resource.asset) as GameObject;
						MapZone1ResetManager = MapZone1.GetComponent<MapObjectResetManager>();
					}
					break;
				case Modes.Beach:
					if(!MapZone2) {
						while(!MapZone2Resource.isDone) { // makes sure to wait for async resource load to be complete
							yield return null;
						}
						if(MapZone2) break; // another load made it while this one waited
						MapZone2 = Instantiate(MapZone2Resource.asset) as GameObject;
						MapZone2ResetManager = MapZone2.GetComponent<MapObjectResetManager>();
					}
					break;
			}
			// Gives the new map a frame to set up before the mode setup below runs.
			yield return new WaitForEndOfFrame();
		}
		switch(CurrentMode) {
			case Modes.None:
				SkyboxManager.Instance.SetSkybox(SkyboxManager.SkyboxModes.Normal);
				// Movement controls are enabled only in Beach mode.
				AllowMovement(false);
				// Maps are switched on or off only when ActivateMap was passed; otherwise their
				// active state is left as it is.
				if(ActivateMap) {
					if(MapZone1)MapZone1.SetActive(false);
					if(MapZone2)MapZone2.SetActive(false);
				}
				break;
			case Modes.Soldier:
				SkyboxManager.Instance.SetSkybox(SkyboxManager.SkyboxModes.Normal);
				AllowMovement(false);
				if(ActivateMap) {
					if(MapZone1)MapZone1.SetActive(true);
					if(MapZone2)MapZone2.SetActive(false);
				}
				break;
			case Modes.Zombie:
				SkyboxManager.Instance.SetSkybox(SkyboxManager.SkyboxModes.Spooky);
				AllowMovement(false);
				if(ActivateMap) {
					if(MapZone1)MapZone1.SetActive(true);
					if(MapZone2)MapZone2.SetActive(false);
				}
				break;
			case Modes.Beach:
				SkyboxManager.Instance.SetSkybox(SkyboxManager.SkyboxModes.Beach);
				AllowMovement(true);
				if(ActivateMap) {
					if(MapZone1)MapZone1.SetActive(false);
					if(MapZone2)MapZone2.SetActive(true);
				}
				break;
		}
	}
	
	void AllowMovement(bool IsEnabled) {
		if(JumpBtn != null) JumpBtn.SetActive(IsEnabled);
		if(PlayerMovementController.Instance != null) PlayerMovementController.Instance.MovementEnabled = IsEnabled;
		// UpdateControlMethod reads the MovementEnabled flag set just above, so the two calls must
		// stay in this order.
		UpdateControlMethod();
	}
	
	public void UpdateControlMethod() {
		
		bool IsEnabled = PlayerMovementController.Instance.MovementEnabled;

		// Only the chosen control set can be visible, and it is shown only while movement is
		// enabled.
		switch(SelectedControlMethod) {
			case ControlMethods.Joystick:
				if(Joystick != null) Joystick.SetActive(IsEnabled);
				if(Buttons != null) Buttons.SetActive(false);
				break;
			case ControlMethods.Buttons:
				if(Buttons != null) Buttons.SetActive(IsEnabled);
				if(Joystick != null) Joystick.SetActive(false);
				break;
		}
	}
	
	public void SetLevel(int LevelID) {
		CurrentLevel = LevelID;
	}
}
