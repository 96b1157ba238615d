/*
 * Runs one enemy character's behaviour every frame. Update calls one of three mode-specific
 * routines (soldier, zombie, beach), which steer a NavMeshAgent and push animation clip names
 * through a small queue. FixedUpdate refreshes a shared line-of-sight flag that those routines
 * read. OnAnimationCompleted advances the queue and applies the effects of clips ending and
 * starting: ammo, stamina, gunfire and damage rolls against the player. Outside callers change
 * state only through KillAI, AlertEnemy and AlertEnemyFull. The next update notices the change by
 * comparing CurrentState with PreviousState and runs OnStateChanged once for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyHandler : MonoBehaviour {

    public enum AIState{ SeenPlayer, SuspectsPlayer, Idle, Dead }
    
    /// <summary>
    /// Written by the alert and kill methods and by the update routines; the per-mode update
    /// detects a change by comparing it with PreviousState.
    /// </summary>
    public AIState CurrentState {get; private set;}

	/// <summary>
	/// Drained when a movement clip finishes and refilled while the agent is stopped. Dropping to
	/// zero or below sets WalkCooldownActive, which the soldier logic clears again once this climbs
	/// back to 1.
	/// </summary>
	private float MovementStamina = 1f;
	private bool WalkCooldownActive;
	private bool HasThrownSmokeGrenade;
	/// <summary>
	/// RemainingAmmo drops by one each time a firing clip completes; at zero a reload clip is
	/// queued and the count refills from AmmoPerClip, so 30 finished firing clips trigger one
	/// reload.
	/// </summary>
	private int AmmoPerClip = 30;
	private int RemainingAmmo = 30;
	
	public vp_MuzzleFlash MuzzleFlash;
	public AudioSource SelfAudioSource;
	public AudioSource SelfGunAudioSource;
	private Rigidbody[] ChildRigidbodies;
	public Transform HeadTransform;
	public NavMeshAgent SelfAgent;
	public AudioClip AIGunFire;
	public AudioClip AIGunReload;
	/// <summary>
	/// This list is never filled or read.
	/// </summary>
	private List<Transform> CachedChildRigidbodyTransforms = new List<Transform>();
	
	/// <summary>
	/// The front entry is the clip currently playing. Names are unique within the queue because
	/// SetAnimation ignores a name that is already present.
	/// </summary>
	private List<AnimationQueueProperties> AnimationQueue = new List<AnimationQueueProperties>();
	
	/// <summary>
	/// Player distance at Start, used in the hit roll to scale the current distance (a ratio of 1
	/// means the player is as far away as at spawn).
	/// </summary>
	private float AISpawnDistance;

	public Animation SelfAnimation;
	public Rigidbody SelfRigidbody;
	public LayerMask LineOfSightLayerMask;
	public ShipHandler SelfShipHandler{get;set;}
	public RotateToGroundNormal SelfRotateToGroundNormal;
	public Transform GroundAlignmentTransform;
	
	private bool RigidState;
	/// <summary>
	/// Name of the queue front that OnAnimationCompleted last made active; empty once the queue has
	/// drained.
	/// </summary>
	private string ActiveAnimation;

	/// <summary>
	/// Maximum length of the line-of-sight ray cast in FixedUpdate.
	/// </summary>
	private float AIViewDistance = 500f;
	
	/// <summary>
	/// Copy of CurrentState taken at the end of OnStateChanged, so each change is handled only
	/// once.
	/// </summary>
	private AIState PreviousState;
	private bool IsWarningBarActive;

	/// <summary>
	/// Vector3.zero serves as "no patrol target", both here and as the value GetNearestPatrolPoint
	/// returns when nothing is left.
	/// </summary>
	private Vector3 CurrentPatrolDestination = Vector3.zero;
	private float TimeSinceLastPatrolSeenPlayer;
	private bool IsMovingPatrolPointSeenPlayer;
	/// <summary>
	/// Points already chosen, passed back to GetNearestPatrolPoint so they are skipped; cleared
	/// once no point is returned.
	/// </summary>
	private List<Vector3> VisitedPatrolPoints = new List<Vector3>();

	private float LastProneTime = 0f;
	private float CurTimeInProne;
	private bool IsAIProne;
	private float TotalNoSightAnimTime = 0f;

	/// <summary>
	/// Countdown for the SuspectsPlayer state; reset to 10 seconds on entering it.
	/// </summary>
	private float SuspectTime = 10f;

	private float OffBoatProgression;
	private float TotalTimeInCover = 0f;
	private bool IsAIFiringFromCover;
	private float LastFiringFromCoverSwitch = 0f;
	/// <summary>
	/// Index of the cover point this enemy has claimed with CoverManager, or -1 when it holds none.
	/// </summary>
	private int CurrentCoverID = -1;

	/// <summary>
	/// Set in FixedUpdate from the raycast and read by every AI routine, so it can be up to ten
	/// frames old.
	/// </summary>
	private bool PlayerLineOfSight;

	public int SelfEnemyID { get; private set;}

	/// <summary>
	/// Position recorded the first time the enemy starts leaving the ship; zero means not yet
	/// recorded.
	/// </summary>
	private Vector3 BoatAISpawnPos = Vector3.zero;

	/// <summary>
	/// CurWaitDelay counts up once the ship's ramps are open. The enemy starts disembarking when it
	/// passes RandTimeDelay, a 0–5 second roll from Awake that staggers the exits.
	/// </summary>
	private float CurWaitDelay;
	private float RandTimeDelay;

	void Awake(){
		// Clips play once and then stop, so Animation.isPlaying turns false at the end of each
		// clip; the update routines use that to call OnAnimationCompleted.
		SelfAnimation.wrapMode = WrapMode.Once;
		// Collected before SetRigidbodyState, which loops over this array; starting with false
		// keeps the ragdoll bodies kinematic while alive.
		ChildRigidbodies = GetComponentsInChildren<Rigidbody>();
		SetRigidbodyState(false);

		CurrentState = AIState.Idle;
	
		switch(GamemodeManager.Instance.CurrentMode){
		case GamemodeManager.Modes.Soldier:
				break;
		case GamemodeManager.Modes.Zombie:
				break;
		case GamemodeManager.Modes.Beach:
				// Beach mode spawns enemies at half their prefab scale.
				transform.localScale = transform.localScale/2f;
				break;
		}

		RandTimeDelay = Random.Range(0f,5f);
	}
	
	// Use this for initialization
	void Start () {
		// Taken here rather than in Awake so PlayerManager's position is read after scene
		// initialisation.
		AISpawnDistance = Vector3.Distance(transform.position, PlayerManager.Instance.PlayerPosition);
		// The ID keys the radar blip and staggers the FixedUpdate raycast. OnStateChanged runs
		// right after it is assigned so the blip is registered with the initial Idle state.
		SelfEnemyID = EnemyManager.Instance.GetEnemyHandlerID(this);
		OnStateChanged();
	}

	/// <summary>
	/// Enabled turns gravity on and makes the bodies non-kinematic so physics takes over; enabling
	/// also starts a coroutine that turns them back off after 10 seconds.
	/// </summary>
	public void SetRigidbodyState(bool Enabled){
		RigidState = Enabled;
		
		foreach(Rigidbody ChildRigidbody in ChildRigidbodies){
			ChildRigidbody.useGravity = Enabled;
			ChildRigidbody.isKinematic = !Enabled;
		}
		
		if(Enabled){
			StartCoroutine(DisableRigidbodies());
		}
	}
	
	IEnumerator DisableRigidbodies(){
		yield return new WaitForSeconds (10f);
		SetRigidbodyState(false);
	}

	/// <summary>
	/// Taunts are only audible while the enemy is actively engaging (SeenPlayer).
	/// </summary>
	public void PlayTaunt(AudioClip TauntSFX){
		if(CurrentState != AIState.SeenPlayer){
			return;
		}
		
		SelfAudioSource.clip = TauntSFX;
		SelfAudioSource.Play();
	}
	
	public void PlayGunSFX(AudioClip GunSFX){
		if(CurrentState == AIState.Dead){
			return;
		}
		
		SelfGunAudioSource.clip = GunSFX;
		SelfGunAudioSource.Play();
	}

    /// <summary>
    /// A name already anywhere in the queue is ignored, so per-frame calls with the same clip do
    /// nothing after the first. Without OverrideQueue the clip waits behind the current one. With
    /// it the queue is cleared and OnAnimationCompleted runs at once, so the new clip starts this
    /// frame and the effects of the interrupted ActiveAnimation (ammo or stamina) are still
    /// applied.
    /// </summary>
    public void SetAnimation(string AnimationName, bool Loop = true, bool OverrideQueue = false) {

        if (IsAnimationScheduled(AnimationName)) {
            return;
        }

        if (OverrideQueue) {
            AnimationQueue.Clear();
        }
        
        AnimationQueue.Add(new AnimationQueueProperties(AnimationName, Loop));

        if (OverrideQueue) {
            OnAnimationCompleted();
        }
    }

    public bool IsPlayingAnimation(string AnimationName) {
        return ActiveAnimation == AnimationName;
    }

    /// <summary>
    /// Linear scan; the queue is short, normally one to three entries.
    /// </summary>
    public bool IsAnimationScheduled(string AnimationName) {

        bool AnimationScheduled = false;

        foreach (AnimationQueueProperties AnimationItem in AnimationQueue) {
            if (AnimationName == AnimationItem.AnimationName) {
                AnimationScheduled = true;
                break;
            }
        }

        return AnimationScheduled;
    }
	
	/// <summary>
	/// Works in three steps: effects of the clip that just ended (ActiveAnimation), then moving the
	/// queue forward, then effects of the clip that becomes active.
	/// </summary>
	public void OnAnimationCompleted(){

		switch(ActiveAnimation){
		case "Crouch(firing_1)":
				// Each finished firing clip counts as one shot; e.g. 30 completions bring the
				// count from 30 to 0 and queue a reload.
				RemainingAmmo--;
				if(RemainingAmmo <= 0){
					SetAnimation("Reload_rifle", true, false);
					PlayGunSFX(AIGunReload);
					RemainingAmmo = AmmoPerClip;
				}
			break;
		case "Standing firing 1":
				RemainingAmmo--;
				if(RemainingAmmo <= 0){
					SetAnimation("Reload_rifle", true, false);
					PlayGunSFX(AIGunReload);
					RemainingAmmo = AmmoPerClip;
				}
			break;
		case "Point_forward(gun_down)":
		case "angrily_part1":
		case "angrily_part2":
		case "angrily_part3":
		case "Crouch idle (gun down, knee)":
		case "un-jam":
				// Once the no-sight timer reaches a second, finishing one of these clips fully
				// refills stamina and ends the walk cooldown.
				if(TotalNoSightAnimTime >= 1f){
					MovementStamina = 1f;
					WalkCooldownActive = false;
					TotalNoSightAnimTime = 0f;
				}
			break;
		case "Walk (gun up)":
		case "Walk backwards (gun up)":
		case "Strafe right (gun up)":
		case "Strafe left (gun up)":
				// The drain is charged per finished clip, not per frame: idle walking loses 0–5 ×
				// deltaTime and alert movement 10–100 × deltaTime. At deltaTime 0.02 that is 0–0.1
				// or 0.2–2 per clip.
				if(CurrentState == AIState.Idle){
					MovementStamina -= (Time.deltaTime * UnityEngine.Random.Range(0f,5f));
				}else{
					MovementStamina -= (Time.deltaTime * UnityEngine.Random.Range(10f,100f));
				}
				
				if(MovementStamina <= 0f){
					WalkCooldownActive = true;
				}
			break;
		case "Run (gun up)":
				MovementStamina -= (Time.deltaTime * UnityEngine.Random.Range(15f,30f));

				if(MovementStamina <= 0f){
					WalkCooldownActive = true;
				}
			break;
		}

        // With more than one entry the finished front is dropped and the next plays. With exactly
        // one, it replays if it loops or if it has not started yet. A finished non-looping last
        // clip stays stopped, so the update keeps calling this method every frame without effect
        // until a new clip is queued.
        if (AnimationQueue.Count > 1) {

            AnimationQueue.RemoveAt(0);
            SelfAnimation.Play(AnimationQueue[0].AnimationName);

        } else if (AnimationQueue.Count > 0) {

            if (AnimationQueue[0].Loop || ActiveAnimation != AnimationQueue[0].AnimationName) {
                SelfAnimation.Play(AnimationQueue[0].AnimationName);
            }
        }

        if (AnimationQueue.Count > 0) {

            ActiveAnimation = AnimationQueue[0].AnimationName;

            switch (ActiveAnimation) {
                case "Standing firing 1":
                case "Crouch(firing_1)":
                case "Prone(firing_1)":
                case "attack01":
					// A random playback speed varies the fire rate, since each completion is one
					// shot: prone fire uses 0.3–1 and other attacks 0.5–2.
					SelfAnimation[AnimationQueue[0].AnimationName].speed = ActiveAnimation == "Prone(firing_1)" ?  Random.Range(0.3f,1f) :  Random.Range(0.5f,2f);
                    RadarManager.Instance.SetBlipAggro(SelfEnemyID);
					float DistFromPlayer = Vector3.Distance(transform.position, PlayerManager.Instance.PlayerPosition);

					// The melee clip skips the muzzle flash and roll and always applies a small
					// hit when it starts.
					if(ActiveAnimation != "attack01"){
						if(MuzzleFlash != null){
							MuzzleFlash.Shoot();
						}

						PlayGunSFX(AIGunFire);

						switch(GamemodeManager.Instance.CurrentMode){
						case GamemodeManager.Modes.Soldier:

							if(GamemodeManager.Instance.CurrentLevel != 0){
								// A hit happens when Random.Range(0, distRatio + 1 − level/15) is
								// at most 0.05 (0.15 prone). Example: ratio 1 at level 5 gives a
								// range of 0–1.667, so about 3% per shot, or 9% prone. At level 0
								// the player only hears a whistle.
								if(Random.Range(0f, (DistFromPlayer/AISpawnDistance)+(1f-(GamemodeManager.Instance.CurrentLevel/15f)) ) <= (ActiveAnimation == "Prone(firing_1)" ? 0.15f : 0.05f)){			  
									StartCoroutine(PlayerManager.Instance.TakeDamageDelay(UnityEngine.Random.Range(0.01f,0.05f), 0.1f));
								}else{
									StartCoroutine(PlayerManager.Instance.PlaySFXDelay(PlayerManager.Instance.BulletWhistleSFX, 0.1f));
								}
							}else{
								StartCoroutine(PlayerManager.Instance.PlaySFXDelay(PlayerManager.Instance.BulletWhistleSFX, 0.1f));
							}

							break;
						case GamemodeManager.Modes.Beach:

							// Same roll as Soldier mode but the level term is divided by 25, so
							// difficulty ramps more slowly.
							if(Random.Range(0f, (DistFromPlayer/AISpawnDistance)+(1f-(GamemodeManager.Instance.CurrentLevel/25f))) <= (ActiveAnimation == "Prone(firing_1)" ? 0.15f : 0.05f)){
								StartCoroutine(PlayerManager.Instance.TakeDamageDelay(UnityEngine.Random.Range(0.02f,0.1f), 0.1f));
							}else{
								StartCoroutine(PlayerManager.Instance.PlaySFXDelay(PlayerManager.Instance.BulletWhistleSFX, 0.1f));
							}
							break;
						}
					}else{
						PlayerManager.Instance.PlayerTakeDamage(UnityEngine.Random.Range(0.01f,0.05f), false);
					}
                    break;
			// Starting the scared clip drops the enemy back to Idle; the tutorial path uses this
			// after SeenPlayer.
			case "Scared (no gun)":
				CurrentState = AIState.Idle;
				break;
                default:
					// Non-attack clips always run at normal speed, undoing any random speed left
					// on them.
					SelfAnimation[AnimationQueue[0].AnimationName].speed = 1f;
                    break;
            }

        } else {
            ActiveAnimation = string.Empty;
        }
	}

	/// <summary>
	/// Runs once per state change: updates the radar blip, performs the entry action for the new
	/// state, then records it in PreviousState.
	/// </summary>
	void OnStateChanged(){
		RadarManager.Instance.SetBlip(SelfEnemyID, this, CurrentState);

		switch(CurrentState){
			
		case AIState.Dead:
			// The warning bar is stopped only if this enemy started it.
			EnemyManager.Instance.EnemyDead();

			if(IsWarningBarActive){
				WarningBarManager.Instance.StopWarningBar();
			}
			break;
		case AIState.Idle:
			break;
		case AIState.SuspectsPlayer:
				SetAnimation("Scratching_head", true, false);
				SuspectTime = 10f;
				// The agent stays stopped while suspicious; the soldier Idle branch resumes it
				// later.
				SelfAgent.Stop();
			break;
		case AIState.SeenPlayer:
			break;
		}
		
		PreviousState = CurrentState;
	}

	/// <summary>
	/// The Dead guard stops a second kill from being counted. Releasing the cover claim lets other
	/// enemies use it. Ragdoll and cleanup happen in the next update that sees the Dead state.
	/// </summary>
	public void KillAI(){

		if(CurrentState == AIState.Dead){
			return;
		}

		PlayerManager.Instance.AIKilled();

		if (CurrentCoverID >= 0){
			CoverManager.Instance.SetCoverUseState(CurrentCoverID, false);
		}

		CurrentState = AIState.Dead;
	}

	/// <summary>
	/// Re-alerting an already suspicious enemy leaves the state unchanged, so OnStateChanged does
	/// not run and SuspectTime is not reset.
	/// </summary>
	public void AlertEnemy(){
		if(CurrentState == AIState.Dead || CurrentState == AIState.SeenPlayer){
			return;
		}

		CurrentState = AIState.SuspectsPlayer;
	}
	
	public void AlertEnemyFull(){
		
		if(CurrentState == AIState.Dead){
			return;
		}

		CurrentState = AIState.SeenPlayer;
	}

	/// <summary>
	/// Picks the nearest patrol point not yet visited. When none is left (zero returned), the visit
	/// list is cleared and the enemy goes straight to SeenPlayer.
	/// </summary>
	private void OnReachPatrolDestination(){

		CurrentPatrolDestination = LevelDataManager.Instance.GetNearestPatrolPoint(transform.position, VisitedPatrolPoints);
		if(CurrentPatrolDestination != Vector3.zero){
			VisitedPatrolPoints.Add(CurrentPatrolDestination);
			SelfAgent.SetDestination(CurrentPatrolDestination);
		}else{
			VisitedPatrolPoints.Clear();
			AlertEnemyFull();
		}
	}
	
	// Update is called once per frame
	public void Update () {

		// While the player watches a bullet in flight, animation freezes and all AI logic is
		// skipped for that frame.
		if(PlayerManager.Instance.IsFollowingBullet){
			SelfAnimation.enabled = false;
			return;
		}else{
			SelfAnimation.enabled = true;
		}
	
		// Any mode not listed falls through to the soldier behaviour.
		switch(GamemodeManager.Instance.CurrentMode){
		case GamemodeManager.Modes.Soldier:
		default:
				SoldierAIUpdate();
				break;
		case GamemodeManager.Modes.Zombie:
				ZombieAIUpdate();
				break;
		case GamemodeManager.Modes.Beach:
				BeachAIUpdate();
				break;
		}
    }

    public bool IsAIOnBoat { get; set; }

	void FixedUpdate(){

		// The raycast runs only on frames where frameCount + ID is a multiple of 10, spreading
		// enemies across frames; ID 3 casts on frames 7, 17, 27 and so on.
		if(((Time.frameCount + SelfEnemyID) % 10) != 0){
			return;
		}

		RaycastHit Hit = new RaycastHit();
		// Aims at a random height between the player's position and 4 units below it, so partial
		// cover gives only some rays a clear line.
		Vector3 Direction = PlayerManager.Instance.PlayerPosition-HeadTransform.position-new Vector3(0f,Random.Range(0f,4f),0f);

		if(Physics.Raycast(HeadTransform.position,Direction, out Hit, AIViewDistance, LineOfSightLayerMask)){
			// Line of sight counts only when the first collider hit on the mask is tagged Player.
			if(Hit.collider.gameObject.CompareTag("Player")){
				PlayerLineOfSight = true;
			}else{
				PlayerLineOfSight = false;
			}
		}else{
			PlayerLineOfSight = false;
		}
	}
	
	/// <summary>
	/// Handles three cases: the enemy is still on a ship and disembarks, it is ashore on a boss
	/// level and advances on a target, or it is ashore on a normal level and moves between cover.
	/// In every case it stops to fire when the player is within 60 units and visible.
	/// </summary>
	void BeachAIUpdate(){

		if(CurrentState == AIState.Dead){
			SelfAnimation.Stop();
			SelfAgent.enabled = false;
			SetRigidbodyState(true);
			
			if(CurrentState != PreviousState){
				OnStateChanged();
			}
			
			return;
		}
		
		if(SelfAnimation.isPlaying == false){
			OnAnimationCompleted();
		}

		int CurCoverChance = Random.Range(0, 100);
		bool IsBossLevel = GamemodeManager.Instance.IsBossLevel;

		// Outside boss levels enemies are always in the engaging state.
		if(!IsBossLevel){
			CurrentState = AIState.SeenPlayer;
		}

		if(CurrentState != PreviousState){
			OnStateChanged();
		}

		// A null ship handler means the enemy is ashore; it is cleared once disembarking finishes.
		if(SelfShipHandler == null){

			if(IsBossLevel){
				float DistToPlayer = Vector3.Distance(transform.position, PlayerManager.Instance.PlayerPosition);
				if(DistToPlayer <= 60f){

					//UI STUFF
					if(!PlayerManager.Instance.HasHintedCloseSoldiers && !PlayerMovementController.Instance.OutRangeWarningActive && PlayerManager.Instance.CloseSoldiersFrame != Time.frameCount){
						PlayerManager.Instance.CloseSoldiersFrame = Time.frameCount;
						
						PlayerManager.Instance.TimeSinceCloseSoldiers += Time.deltaTime;
						if(PlayerManager.Instance.TimeSinceCloseSoldiers >= 5f){
							PlayerManager.Instance.NewWaveCountdown.SetActive(false);
							PlayerManager.Instance.HasHintedCloseSoldiers = true;
						}else{
							PlayerManager.Instance.NewWaveCountdown.SetActive(true);
							PlayerManager.Instance.NextWaveLabel.text = "Careful! Don't get too close to the soldiers or they'll stop and shoot you!";
						}
					}
					
					// With a clear line: remember where the player was, stop, face them flat and
					// fire. The crouched clip is used within 20 units unless the player's camera
					// mode is "standing".
					if(PlayerLineOfSight){
						LastSeenNearbyPos = PlayerManager.Instance.PlayerPosition;
						SelfAgent.Stop();
						
						Vector3 TargetPlayerPoint = new Vector3(PlayerManager.Instance.PlayerPosition.x, transform.position.y, PlayerManager.Instance.PlayerPosition.z);
						transform.LookAt(TargetPlayerPoint);

						if(DistToPlayer <= 20f && PlayerMovementController.Instance.ActiveCameraAdjustMode != "standing"){
							SetAnimation("Crouch(firing_1)", true, false);
						}else{
							SetAnimation("Standing firing 1", true, false);
						}
						
					}else{
						
						// Without sight the enemy walks to the last place it saw the player,
						// setting a new path only when it has none, has arrived or has no
						// destination.
						if(!SelfAgent.hasPath ||
						   SelfAgent.remainingDistance <= SelfAgent.stoppingDistance ||
						   SelfAgent.destination == Vector3.zero){
							SelfAgent.SetDestination(LastSeenNearbyPos);
							SelfAgent.Resume();
						} else{

							//calculate angle
							float Angle = Vector3.Angle(SelfAgent.destination-transform.position, transform.forward);
							
							// Vector3.Angle returns 0–180; a negative cross-product y marks a
							// destination to the right, giving a signed angle where −90 is
							// straight right. That is why the −45 to −135 band plays the right
							// strafe.
							Vector3 cross = Vector3.Cross(SelfAgent.destination-transform.position, transform.forward);
							if (cross.y < 0) Angle = -Angle;

							// Base speed is 3–4 plus level/25 × 3, e.g. +3 at level 25; running
							// straight ahead raises the roll to 3–6.
							SelfAgent.speed = Random.Range(3f, 4f)+(GamemodeManager.Instance.CurrentLevel/25f)*3f;
							
							if (Angle <= -135f){
								SetAnimation("Walk backwards (gun up)", true, true);
							}else if (Angle <= -45f){
								SetAnimation("Strafe right (gun up)", true, true);
							}else if(Angle <= 45f){
								SetAnimation("Run (gun up)", true, true);
								SelfAgent.speed = Random.Range(3f, 6f)+(GamemodeManager.Instance.CurrentLevel/25f)*3f;
							}else if(Angle <= 135f){
								SetAnimation("Strafe left (gun up)", true, true);
							}else{
								SetAnimation("Walk backwards (gun up)", true, true);
							}

							SelfAgent.Resume();
						}
					}
				}else{

					// Beyond 60 units the enemy heads for the shared boss target.
					SelfAgent.SetDestination(EnemyManager.Instance.BossLevelTarget.position);

					if(Vector3.Distance(transform.position, SelfAgent.destination) <= SelfAgent.stoppingDistance &&
					   SelfAgent.destination != Vector3.zero && SelfAgent.hasPath){
						
						// Each enemy starts the warning bar at most once, on first arrival.
						if(!IsWarningBarActive){
							IsWarningBarActive = true;
							WarningBarManager.Instance.StartWarningBar();
						}

						SelfAgent.Stop();
						SetAnimation("Crouch idle (gun down, knee)", true, false);
					} else{
						
						//calculate angle
						float Angle = Vector3.Angle(SelfAgent.destination-transform.position, transform.forward);
						
						Vector3 cross = Vector3.Cross(SelfAgent.destination-transform.position, transform.forward);
						if (cross.y < 0) Angle = -Angle;
						
						SelfAgent.speed = Random.Range(3f, 4f) +(GamemodeManager.Instance.CurrentLevel/25f)*3f;
						
						if (Angle <= -135f){
							SetAnimation("Walk backwards (gun up)", true, true);
						}else if (Angle <= -45f){
							SetAnimation("Strafe right (gun up)", true, true);
						}else if(Angle <= 45f){
							SetAnimation("Run (gun up)", true, true);
							SelfAgent.speed = Random.Range(3f, 6f)+(GamemodeManager.Instance.CurrentLevel/25f)*3f;
						}else if(Angle <= 135f){
							SetAnimation("Strafe left (gun up)", true, true);
						}else{
							SetAnimation("Walk backwards (gun up)", true, true);
						}
						
						SelfAgent.Resume();
					}
				}
			}else{
				float DistToPlayer = Vector3.Distance(transform.position, PlayerManager.Instance.PlayerPosition);
				if(DistToPlayer <= 60f){
					
					//UI STUFF
					if(!PlayerManager.Instance.HasHintedCloseSoldiers && !PlayerMovementController.Instance.OutRangeWarningActive && PlayerManager.Instance.CloseSoldiersFrame != Time.frameCount){
						PlayerManager.Instance.CloseSoldiersFrame = Time.frameCount;
						
						PlayerManager.Instance.TimeSinceCloseSoldiers += Time.deltaTime;
						// On normal levels the close-soldier hint stays up for 10 accumulated
						// seconds instead of 5.
						if(PlayerManager.Instance.TimeSinceCloseSoldiers >= 10f){
							PlayerManager.Instance.NewWaveCountdown.SetActive(false);
							PlayerManager.Instance.HasHintedCloseSoldiers = true;
						}else{
							PlayerManager.Instance.NewWaveCountdown.SetActive(true);
							PlayerManager.Instance.NextWaveLabel.text = "Careful! Don't get too close to the soldiers or they'll stop and shoot you!";
						}
					}
					
					if(PlayerLineOfSight){

						LastSeenNearbyPos = PlayerManager.Instance.PlayerPosition;
						SelfAgent.Stop();
						
						Vector3 TargetPlayerPoint = new Vector3(PlayerManager.Instance.PlayerPosition.x, transform.position.y, PlayerManager.Instance.PlayerPosition.z);
						transform.LookAt(TargetPlayerPoint);

						if(DistToPlayer <= 20f && PlayerMovementController.Instance.ActiveCameraAdjustMode != "standing"){
							SetAnimation("Crouch(firing_1)", true, false);
						}else{
							SetAnimation("Standing firing 1", true, false);
						}
						
					}else{
						
						if(!SelfAgent.hasPath ||
						   SelfAgent.remainingDistance <= SelfAgent.stoppingDistance ||
						   SelfAgent.destination == Vector3.zero){
							SelfAgent.SetDestination(LastSeenNearbyPos);
							SelfAgent.Resume();
						} else{
							
							//calculate angle
							float Angle = Vector3.Angle(SelfAgent.destination-transform.position, transform.forward);
							
							Vector3 cross = Vector3.Cross(SelfAgent.destination-transform.position, transform.forward);
							if (cross.y < 0) Angle = -Angle;

							SelfAgent.speed = Random.Range(3f, 4f)+(GamemodeManager.Instance.CurrentLevel/25f)*3f;
							
							if (Angle <= -135f){
								SetAnimation("Walk backwards (gun up)", true, true);
							}else if (Angle <= -45f){
								SetAnimation("Strafe right (gun up)", true, true);
							}else if(Angle <= 45f){
								SetAnimation("Run (gun up)", true, true);
								SelfAgent.speed = Random.Range(3f, 6f)+(GamemodeManager.Instance.CurrentLevel/25f)*3f;
							}else if(Angle <= 135f){
								SetAnimation("Strafe left (gun up)", true, true);
							}else{
								SetAnimation("Walk backwards (gun up)", true, true);
							}

							SelfAgent.Resume();
						}
					}
				}else{
					//PATROL BETWEEN COVER
					
					if(!SelfAgent.hasPath || SelfAgent.remainingDistance <= SelfAgent.stoppingDistance || SelfAgent.destination == Vector3.zero || CurrentCoverID < 0){

						if(TotalTimeInCover == 0f && CurrentCoverID >= 0){ //ensures it doesn't activate twice
							CoverManager.Instance.SetCoverUseState(CurrentCoverID, false);
						}

						// While holding cover, the enemy switches between firing and crouching
						// with a 1-in-100 chance per frame, at most once every 3 seconds.
						if(CurrentCoverID >= 0){
							SelfAgent.Stop();
							LastFiringFromCoverSwitch += Time.deltaTime;

							if(CurCoverChance == 0 && LastFiringFromCoverSwitch >= 3f){		
								IsAIFiringFromCover = !IsAIFiringFromCover;
								LastFiringFromCoverSwitch = 0f;
							}							

							Vector3 TargetPlayerPoint = new Vector3(PlayerManager.Instance.PlayerPosition.x, transform.position.y, PlayerManager.Instance.PlayerPosition.z);
							transform.LookAt(TargetPlayerPoint);

							if(IsAIFiringFromCover){
								if(PlayerLineOfSight){
									SetAnimation("Standing firing 1", true, false);
								}else{
									SetAnimation("Point_forward(gun_down)", true, false);
								}
								
							}else{
								SetAnimation("Crouch idle (gun down, knee)", true, false);
							}
							TotalTimeInCover += Time.deltaTime;
						}

						// After 10 seconds in cover, or with none claimed, it picks a cover via
						// GetNearestCover(pos, true) and falls back to GetNearestCover(pos, false)
						// if that gives a negative index. It then releases the old claim, claims
						// the new one and paths there.
						if(TotalTimeInCover >= 10f || CurrentCoverID < 0){
							TotalTimeInCover = 0f;

							int NearestCovers = CoverManager.Instance.GetNearestCover(transform.position, true);

							if(CurrentCoverID >= 0){
								CoverManager.Instance.SetCoverUseState(CurrentCoverID, false);
							}

							CurrentCoverID = NearestCovers;

							if(CurrentCoverID < 0){
								CurrentCoverID = CoverManager.Instance.GetNearestCover(transform.position, false);
							}
							CoverManager.Instance.SetCoverUseState(CurrentCoverID, true);

							SelfAgent.SetDestination(CoverManager.Instance.GetTransformByID(CurrentCoverID).position);
							SelfAgent.Resume();
						}
					} else{

						//calculate angle
						float Angle = Vector3.Angle(SelfAgent.destination-transform.position, transform.forward);
						
						Vector3 cross = Vector3.Cross(SelfAgent.destination-transform.position, transform.forward);
						if (cross.y < 0) Angle = -Angle;

						SelfAgent.speed = Random.Range(3f, 4f)+(GamemodeManager.Instance.CurrentLevel/25f)*3f;
						
						if (Angle <= -135f){
							SetAnimation("Walk backwards (gun up)", true, true);
						}else if (Angle <= -45f){
							SetAnimation("Strafe right (gun up)", true, true);
						}else if(Angle <= 45f){
							SetAnimation("Run (gun up)", true, true);
							SelfAgent.speed = Random.Range(3f, 6f)+(GamemodeManager.Instance.CurrentLevel/25f)*3f;
						}else if(Angle <= 135f){
							SetAnimation("Strafe left (gun up)", true, true);
						}else{
							SetAnimation("Walk backwards (gun up)", true, true);
						}
						
						SelfAgent.Resume();
					}
				}
			}
		} else {

			// Nothing happens until the ship's ramps are fully open, then the staggered delay must
			// pass.
			if(SelfShipHandler.AreRampsFullyOpen()){
				CurWaitDelay += Time.deltaTime;

				if(CurWaitDelay >= RandTimeDelay){
					//get off of the boat
					if(IsAIOnBoat){

						if(BoatAISpawnPos == Vector3.zero){
							BoatAISpawnPos = transform.position;
						}

						NavMeshHit SnapResult = new NavMeshHit();
						// Moves along local z at 10 + level/25 × 3 units per second. When the
						// ground tag is not na and a navmesh point near the exit (offset by this
						// enemy's local x along the ship's right) is found within 100 units, it
						// also drifts sideways toward that point at 10 units per second.
						if(NavMesh.SamplePosition(SelfShipHandler.ExitPosition.transform.position + SelfShipHandler.transform.right * transform.localPosition.x, out SnapResult, 100f, 1 << NavMesh.GetNavMeshLayerFromName("Default"))) {
							
							if(SelfRotateToGroundNormal.CurTagUnderAI == RotateToGroundNormal.CachedWaterTags.na){
								transform.localPosition += new Vector3(0f, 0f, ( 10f + (GamemodeManager.Instance.CurrentLevel/25f)*3f) * Time.deltaTime);
							}else{
								Vector3 NormalizedExitVector = transform.InverseTransformPoint(SnapResult.position).normalized * ( 10f * Time.deltaTime);
								transform.localPosition += new Vector3(NormalizedExitVector.x, NormalizedExitVector.y, ( 10f + (GamemodeManager.Instance.CurrentLevel/25f)*3f) * Time.deltaTime);
							}
						}

						SetAnimation("Run (gun up)", true, true);

						NavMeshHit ValidSpawnResult = new NavMeshHit();
						// Disembarking ends when the ground alignment point is within 1 unit of
						// the navmesh and the ground tag is not na. The agent is re-enabled, and
						// on the next qualifying frame the ship handler is dropped so the ashore
						// branch takes over.
						if(NavMesh.SamplePosition(GroundAlignmentTransform.position, out ValidSpawnResult, 1f, 1 << NavMesh.GetNavMeshLayerFromName("Default"))) {
							if(SelfRotateToGroundNormal.CurTagUnderAI != RotateToGroundNormal.CachedWaterTags.na){
								IsAIOnBoat = false;
								SelfAgent.enabled = true;
							}
						}

					}else{
						SelfShipHandler = null;
					}
				}
			} else {
				// Enemies wait on the ship with this clip until the ramps open.
				SetAnimation("Scratching_head", true, true);
			}
		}
	}

	/// <summary>
	/// Last player position seen while within 60 units in Beach mode; it starts at zero.
	/// </summary>
	Vector3 LastSeenNearbyPos;
	private bool HasDoneWaving;
	/// <summary>
	/// Makes the tutorial event fire only once per enemy.
	/// </summary>
	private bool HasShotNearAI;

	/// <summary>
	/// Zombies are always engaging: they path straight to the player, play the attack clip once the
	/// path is complete and within stopping distance, and otherwise walk at a speed set by the
	/// current wave.
	/// </summary>
	void ZombieAIUpdate(){

		if(CurrentState == AIState.Dead){
			SelfAnimation.Stop();
			SelfAgent.enabled = false;
			SetRigidbodyState(true);
			
			if(CurrentState != PreviousState){
				OnStateChanged();
			}
			
			return;
		}

		CurrentState = AIState.SeenPlayer;

		if(CurrentState != PreviousState){
			OnStateChanged();
		}
		
		if(SelfAnimation.isPlaying == false){
			OnAnimationCompleted();
		}
			
		Vector3 TargetPlayerPoint = new Vector3(PlayerManager.Instance.PlayerPosition.x, transform.position.y, PlayerManager.Instance.PlayerPosition.z);
		transform.LookAt(TargetPlayerPoint);

		SelfAgent.SetDestination(PlayerManager.Instance.PlayerPosition);

		if(SelfAgent.hasPath &&
		   SelfAgent.pathStatus == NavMeshPathStatus.PathComplete &&
		   SelfAgent.remainingDistance <= SelfAgent.stoppingDistance){

			SelfAgent.Stop();
			SetAnimation("attack01", true, true);

		} else{
			
			//calculate angle
			float Angle = Vector3.Angle(SelfAgent.destination-transform.position, transform.forward);
			
			Vector3 cross = Vector3.Cross(SelfAgent.destination-transform.position, transform.forward);
			if (cross.y < 0) Angle = -Angle;
			
			// Speed is wave/3 + 2.5, clamped to 2.5–8. For example wave 3 gives 3.5 (walk04), wave
			// 9 gives 5.5 (walk06), wave 12 gives 6.5 (walk02) and wave 17 clamps to 8 (run).
			SelfAgent.speed =  Mathf.Clamp((PlayerManager.Instance.CurZombieWave/3f + 2.5f), 2.5f, 8f);
			if(SelfAgent.speed >= 8f){
				SetAnimation("run", true, true);
			}else if(SelfAgent.speed >= 6f){
				SetAnimation("walk02", true, true);
			}else if(SelfAgent.speed >= 5f){
				SetAnimation("walk06", true, true);
			}else{
				SetAnimation("walk04", true, true);
			}

			SelfAgent.Resume();
		}
	}
	
	void SoldierAIUpdate(){
		
		if(CurrentState == AIState.Dead){
			SelfAnimation.Stop();
			SelfAgent.enabled = false;
			SetRigidbodyState(true);
			
			if(CurrentState != PreviousState){
				OnStateChanged();
			}
			
			return;
		}

		if (SelfAnimation.isPlaying == false) {
			OnAnimationCompleted();	
		}

		// One 0–99 roll per frame shared by all the random choices below, so e.g. ≥99 is a 1%
		// chance per frame.
		int CurRandChance = Random.Range(0,100);
		bool Tutorial = false;

		if(CurrentState != PreviousState){
			OnStateChanged();
		}

		// Level 0 is the tutorial: no pathing toward the player and scripted clips.
		if(GamemodeManager.Instance.CurrentLevel == 0){
			Tutorial = true;
		}

		switch(CurrentState){
			
		case AIState.Dead:

			EnemyManager.Instance.AlertNearbyEnemies(transform.position, 30f, false);
			break;
			
		case AIState.Idle:
			// && binds before ||, so this is true either when the path is complete and reached, or
			// when no patrol target has been chosen yet.
			if(SelfAgent.hasPath &&
			   SelfAgent.pathStatus == NavMeshPathStatus.PathComplete &&
			   SelfAgent.remainingDistance <= SelfAgent.stoppingDistance ||
			   CurrentPatrolDestination == Vector3.zero){
				
				OnReachPatrolDestination();
			}
			
			// Stops and regains 0–0.2 stamina per second when arrived, cooling down or in the
			// tutorial.
			if(SelfAgent.remainingDistance <= SelfAgent.stoppingDistance  || WalkCooldownActive || Tutorial){
				
				MovementStamina += (Time.deltaTime * UnityEngine.Random.Range(0f,0.2f));
				
				if(!Tutorial){
					SetAnimation("Idle 1 (no gun)", true, false);
				}else{
					// The three non-looping clips are queued in order; duplicates are skipped, so
					// each is queued again only after it has left the queue.
					SetAnimation("Reload_rifle", false, false);
					SetAnimation("Standing firing 1", false, false);
					SetAnimation("un-jam", false, false);
				}
				
				SelfAgent.Stop();
				
				if(MovementStamina >= 1f){
					WalkCooldownActive = false;
				}
			}else{
				SetAnimation("Walk (gun down)", true, true);
				
				SelfAgent.Resume();
			}
			break;
		case AIState.SuspectsPlayer:
			
			// Both checks run in the same frame; if the timer expires while the player is visible,
			// SeenPlayer wins because it is assigned last.
			SuspectTime -= Time.deltaTime;
			
			if(SuspectTime <= 0f){
				CurrentState = AIState.Idle;
			}

			if(!Tutorial){
				Vector3 TargetPlayerPoint = new Vector3(PlayerManager.Instance.PlayerPosition.x, transform.position.y, PlayerManager.Instance.PlayerPosition.z);
				transform.LookAt(TargetPlayerPoint);
			}
				
			if(PlayerLineOfSight){
				CurrentState = AIState.SeenPlayer;
			}
			break;
		case AIState.SeenPlayer:

			if(Tutorial){
				if(!HasShotNearAI){
					GoogleAnalytics.Instance.LogEvent("Tutorial Events", "Shot near AI",string.Empty,0);
					HasShotNearAI = true;
				}

				// The scared clip sets the state back to Idle when it starts (see
				// OnAnimationCompleted).
				SetAnimation("Scared (no gun)", false, true);
				return;
			}

			// Every engaged enemy re-alerts the others within 8000 units each frame.
			EnemyManager.Instance.AlertNearbyEnemies(transform.position, 8000f, true);
			
			Vector3 SeenPlayerPoint = new Vector3(PlayerManager.Instance.PlayerPosition.x, transform.position.y, PlayerManager.Instance.PlayerPosition.z);
			transform.LookAt(SeenPlayerPoint);
			
			if(IsAIProne){
				CurTimeInProne += Time.deltaTime;
				
				// After 10 seconds prone the enemy stands with a 2% chance per frame (rolls
				// 98–99), or at once if it has lost sight.
				if(CurTimeInProne >= 10f){
					
					if(CurRandChance >= 98 || !PlayerLineOfSight){
						SetAnimation("Prone(UP)", false, true);
						IsAIProne = false;
						LastProneTime = 0f;
						SelfAgent.Resume();
						return;
					}
				}
				SetAnimation("Prone(firing_1)", true, false);
			}else{
				
				LastProneTime += Time.deltaTime;
				
				// For the first second after standing up, the enemy does nothing else.
				if(LastProneTime <= 1f){
					return;
				}
				
				// After 20 seconds upright, with sight, it goes prone with a 1% chance per frame.
				if(LastProneTime >= 20f && CurRandChance >= 99 && PlayerLineOfSight){
					SetAnimation("Prone(down)", false, true);
					IsAIProne = true;
					CurTimeInProne = 0f;
					SelfAgent.Stop();
					return;
				}
				
				if(SelfAgent.hasPath &&
				   SelfAgent.pathStatus == NavMeshPathStatus.PathComplete &&
				   SelfAgent.remainingDistance <= SelfAgent.stoppingDistance ||
				   (WalkCooldownActive || SelfAgent.destination == Vector3.zero)){
					
					// With no sight, or once flagged after 6 seconds of holding, it moves to the
					// next patrol point unless its walk cooldown is active; otherwise it keeps
					// holding position.
					if(IsMovingPatrolPointSeenPlayer || !PlayerLineOfSight){
						
						if(!WalkCooldownActive){
							OnReachPatrolDestination();
							IsMovingPatrolPointSeenPlayer = false;
							TimeSinceLastPatrolSeenPlayer = 0f;
						}
					}else{
						
						TimeSinceLastPatrolSeenPlayer += Time.deltaTime;
						
						if(TimeSinceLastPatrolSeenPlayer >= 6f){
							IsMovingPatrolPointSeenPlayer = true;
						}
						
						// Stands off 30 units from the player along the player-to-head direction;
						// e.g. player at the origin with this enemy's head 50 units east gives a
						// destination 30 units east.
						SelfAgent.SetDestination((PlayerManager.Instance.PlayerPosition+ ((HeadTransform.position - PlayerManager.Instance.PlayerPosition).normalized) * 30f));
						
					}
					
					if(!PlayerLineOfSight){
						
						if(TotalNoSightAnimTime <= 0f){
							// Rolls 0–30 and 46–60 point (46%), 31–45 and 76–99 un-jam (39%), and
							// 61–75 crouch (15%); a new clip is chosen only while the no-sight
							// timer is zero or below.
							if(CurRandChance <= 15){
								SetAnimation("Point_forward(gun_down)", false, true);
							}else if(CurRandChance <= 30){
								SetAnimation("Point_forward(gun_down)", false, true);
							}else if(CurRandChance <= 45){
								SetAnimation("un-jam", false, true);
							}else if(CurRandChance <= 60){
								SetAnimation("Point_forward(gun_down)", false, true);
							}else if(CurRandChance <= 75){
								SetAnimation("Crouch idle (gun down, knee)", false, true);
							}else{
								SetAnimation("un-jam", false, true);
							}
						}
						
						TotalNoSightAnimTime += Time.deltaTime;
						
					}else{
						
						// Stamina recovers only while firing with sight, clamped to 0–1 so it
						// cannot build beyond a full bar.
						MovementStamina += (Time.deltaTime * UnityEngine.Random.Range(0f,0.2f));
						MovementStamina = Mathf.Clamp(MovementStamina,0f,1f);
						
						if(MovementStamina >= 1f){
							WalkCooldownActive = false;
						}
						
						SetAnimation("Standing firing 1", true, true);
					}
					
					SelfAgent.Stop();
				}else{
					
					//calculate angle
					float Angle = Vector3.Angle(SelfAgent.destination-transform.position, transform.forward);
					
					Vector3 cross = Vector3.Cross(SelfAgent.destination-transform.position, transform.forward);
					if (cross.y < 0) Angle = -Angle;
					
					
					// Movement runs at 3 units per second except a straight-ahead run at 10, which
					// needs at least 0.3 stamina; below that it walks forward instead.
					SelfAgent.speed = 3f;
					if (Angle <= -135f){
						SetAnimation("Walk backwards (gun up)", true, true);
					}else if (Angle <= -45f){
						SetAnimation("Strafe right (gun up)", true, true);
					}else if(Angle <= 45f){
						if(MovementStamina >= 0.3f){
							SetAnimation("Run (gun up)", true, true);
							SelfAgent.speed = 10f;
						}else{
							SetAnimation("Walk (gun up)", true, true);
						}
					}else if(Angle <= 135f){
						SetAnimation("Strafe left (gun up)", true, true);
					}else{
						SetAnimation("Walk backwards (gun up)", true, true);
					}
					
					SelfAgent.Resume();
				}
			}
			break;
		}
	}
}
