/*
 * Drives the main and skybox cameras for aiming, cutscenes and recoil, through a static Instance
 * set in Awake. ToggleAimMode switches both cameras between NormalFOV and the current zoom, hides
 * the gun model and swaps the aim overlay, while UpdateAimZoom maps the zoom scrollbar onto that
 * zoom. RecoilWeapon starts a recoil offset that Update eases back to zero over time.
 */
using UnityEngine;

public class GameCameraManager : MonoBehaviour {
	public static GameCameraManager Instance;
	
	public Camera MainCamera;
	public Camera SkyboxCamera;
	
	public bool InvertY;
	public bool InvertX;
	
	public GameObject WeaponModel;
	
	public bool AimMode {get;private set;}
	public float AimFOV = 5f;
	public float NormalFOV = 60f;
	/// <summary>
	/// Field of view used while aiming; it starts at 5 and is replaced once UpdateAimZoom runs.
	/// </summary>
	float _CurAimModeZoom = 5f;
	
	public GameObject AimOverlay;
	public UISprite JoystickBG;
	public Color JoystickBGStandard;
	public Color JoystickBGAimOverlay;
	
	public UIScrollBar AimZoomScrollBar;
	
	public bool BulletTimeOnHeadshot = true;
	
	public Transform CutsceneCamPos;
	
	public float MomentumAmount = 5f;
	
	void Awake () {
		Instance = this;
	}
	
	public void SetCutsceneCamera() {
		GunManager.Instance.HideGunModel(true);
		MainCamera.transform.position = CutsceneCamPos.position;
		MainCamera.transform.rotation = CutsceneCamPos.rotation;
	}
	
	public void ResetCamera() {
		GunManager.Instance.HideGunModel(false);
		MainCamera.transform.localPosition = Vector3.zero;
		MainCamera.transform.rotation = Quaternion.identity;
	}
	
	public void SetAimMode(bool EnableAimMode) {
		// Toggles only when the requested state differs, so repeated calls with the same value do
		// nothing.
		if(AimMode != EnableAimMode) ToggleAimMode(); 
	}
	
	public float CurAimModeZoom {
		get {
			return _CurAimModeZoom;
		}
		private set {
			_CurAimModeZoom = value;
		}
	}
	
	public void UpdateAimZoom() {
		// Maps the scrollbar 0..1 onto 2..11 and clamps to 10, e.g. 0 gives 2, 0.5 gives 6.5, and
		// 1 gives 11 clamped to 10.
		CurAimModeZoom = Mathf.Clamp(AimZoomScrollBar.value*9+2, 2, 10);
		UpdateAimFov();
	}
	
	void UpdateAimFov() {
		// Outside aim mode the new zoom is only stored, and it takes effect at the next toggle
		// into aim mode.
		if(!AimMode) return;
		MainCamera.fieldOfView = CurAimModeZoom;
		SkyboxCamera.fieldOfView = CurAimModeZoom;
	}
	
	public void ToggleAimMode() {
		AimMode = !AimMode;
		
		
		GunManager.Instance.HideGunModel(AimMode);
		
		// The near clip plane is pushed out to 5.5 while aiming and goes back to 0.1 afterwards.
		MainCamera.nearClipPlane = AimMode ? 5.5f : 0.1f;
		MainCamera.fieldOfView = AimMode ? CurAimModeZoom : NormalFOV;
		SkyboxCamera.fieldOfView = AimMode ? CurAimModeZoom : NormalFOV;
		
		// JoystickBG is only recoloured when an AimOverlay is assigned.
		if(AimOverlay != null) {
			AimOverlay.SetActive(AimMode);
			JoystickBG.color = AimMode ? JoystickBGAimOverlay : JoystickBGStandard;
		}
	}
	
	public float TotalRecoilY {get;private set;}
	
	
	public float TotalRecoilX {get;private set;}
	
	public Vector3 BaseRecoilPosition {get; private set;}
	
	public void ResetAim() {
		AimZoomScrollBar.value = 0.5f;
	}
	
	public void RecoilWeapon() {
		// Yields a value between -2.5 and -1; the local Euler angles at the moment of firing are
		// kept in BaseRecoilPosition.
		TotalRecoilY = Random.Range(-1f, -2.5f);
		TotalRecoilX = 0;
		BaseRecoilPosition = MainCamera.transform.localEulerAngles;
	}
	
	void Update() {
		// Each axis moves toward zero at 2 units per second and is clamped so it never crosses
		// zero, e.g. -2 reaches 0 after one second.
		if(TotalRecoilX != 0 || TotalRecoilY != 0) {
				if(TotalRecoilX >= 0) {
					TotalRecoilX = Mathf.Clamp(TotalRecoilX - Time.deltaTime*2, 0, float.MaxValue);
				}
				else {
					TotalRecoilX = Mathf.Clamp(TotalRecoilX + Time.deltaTime*2, float.MinValue, 0);
				}
				if(TotalRecoilY >= 0) {
					TotalRecoilY = Mathf.Clamp(TotalRecoilY - Time.deltaTime*2, 0, float.MaxValue);
				}
				else {
					TotalRecoilY = Mathf.Clamp(TotalRecoilY + Time.deltaTime*2, float.MinValue, 0);
				}
		}
	}
}
