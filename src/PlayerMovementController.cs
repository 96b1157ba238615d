/*
 * Moves a first-person player each frame from keyboard keys, on-screen buttons and a joystick,
 * holding its height to the ground by a downward sphere cast rather than by controller gravity.
 * Update runs only after SetSpawn while in game. Each frame it probes the ground, reads posture
 * and jump keys, limits speed near the edge of a circular zone and advances head bob. It then
 * eases the transform's height and moves it sideways through the CharacterController. A posture
 * change rewrites the target height offset, speed divisor and collider shape together, and the
 * resulting position is published through PlayerManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovementController : MonoBehaviour
{
    public static PlayerMovementController Instance;
    public float Speed = 1f;
    public Transform CameraTransform;
    public float MaxHeadBob = 3f;
    public float HeadBobSpeed = 2f;
    private bool HeadBobInc = true;
    private bool FWD_Walk = false;
    private bool BWD_Walk = false;
    private bool LFT_Walk = false;
    private bool RGT_Walk = false;
    public bool JoystickControls = true;
    public bool KeyboardControls = true;
    private bool KEYB_FWD_WALK = false;
    private bool KEYB_BWD_WALK = false;
    private bool KEYB_LFT_WALK = false;
    private bool KEYB_RGT_WALK = false;
    private bool KEY_Stand = false;
    private bool KEY_Crouch = false;
    private bool KEY_Prone = false;
    private bool KEY_Jump = false;
    private float CurSpeed;
    private float CurMaxHeadBob;
    private float CurHeadBobSpeed;
    /// <summary>
    /// Scales the base controller height and radius per game mode; it is set in SetSpawn before
    /// SetStand, so AdjustCamera builds the collider with the right size.
    /// </summary>
    private float SelfControllerMulti = 1f;
    /// <summary>
    /// Divisor for speed and head bob, chosen by posture: 1 standing, 2 crouched, 10 prone.
    /// </summary>
    private float AdjustmentDivision = 1f;
    /// <summary>
    /// World height the transform is eased towards, before head bob and posture offset are added.
    /// </summary>
    private float WantedYPos = 0f;
    private float HeadBobPos = 0f;
    /// <summary>
    /// Current posture offset, lerped towards CameraHeightAdjustment; it lowers the transform and
    /// raises the ground probe by the same amount.
    /// </summary>
    private float CurHeightAdjustment = 0f;
    private float CameraHeightAdjustment = 0f;
    /// <summary>
    /// Lerp factor that ramps from 0 to 1 over one second after each posture change.
    /// </summary>
    private float CameraAdjustmentDelta = 0f;
    public LayerMask RaycastHitLayers;
    private float LastYPos = 0f;
    private float FallTime = 0f;
    /// <summary>
    /// float.MinValue marks "not falling"; otherwise it holds the height from the first falling
    /// frame, which sizes the landing effects.
    /// </summary>
    private float YPosBeforeOffGround = float.MinValue;
    private bool IsJumpActive = false;
    private float TimeSinceJump = 0f;
    private bool IsOnGround = false;
    private bool IsOnLadder = false;
    /// <summary>
    /// Target height while on a ladder; it replaces the ground-based height and is moved by forward
    /// and back input.
    /// </summary>
    private float LadderYPos = 0f;
    public CapsuleCollider SelfCollider;
    public CharacterController SelfCharController;
    private float BaseControllerHeight = 0f;
    private bool IsSpawnReady = false;
    
    public TweenColor StandingColorTween, CrouchColorTween, ProneColorTween;
    public TweenAlpha StandingButtonAlphaTween, 
        CrouchButtonAlphaTween, 
        ProneButtonAlphaTween, 
        StandingChildAlphaTween, 
        CrouchChildAlphaTween, 
        ProneChildAlphaTween;

    public bool ButtonControls = false;

    public List<AudioClip> DirtFootsteps = new List<AudioClip>();
    public List<AudioClip> WoodFootsteps = new List<AudioClip>();
    public List<AudioClip> SandFootsteps = new List<AudioClip>();
    private GroundSurface CurGroundSurface = GroundSurface.Dirt;

    public bool MovementEnabled { get; set; }

    private float BaseControllerRadius;

    public UISprite MultiPositionButton;
    public UISprite JumpButton;

    /// <summary>
    /// Stores the inspector controller size as the unscaled base that every posture change
    /// multiplies by SelfControllerMulti.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        CurSpeed = Speed;
        CurMaxHeadBob = MaxHeadBob;
        CurHeadBobSpeed = HeadBobSpeed;
        BaseControllerHeight = SelfCharController.height;
        BaseControllerRadius = SelfCharController.radius;
    }

    /// <summary>
    /// Clears all movement, jump, fall and ladder state and applies the standing posture before
    /// placing the transform; IsSpawnReady lets Update run from the next frame. Modes not listed
    /// keep the previous multiplier.
    /// </summary>
    public void SetSpawn( Vector3 Position, Quaternion Rotation )
    {
        switch ( GamemodeManager.Instance.CurrentMode )
        {
            case GamemodeManager.Modes.Soldier:
            case GamemodeManager.Modes.Zombie:
                {
                    SelfControllerMulti = 2f;
                    break;
                }
            case GamemodeManager.Modes.Beach:
                {
                    SelfControllerMulti = 1f;
                    break;
                }
        }
        CurHeightAdjustment = 0f;
        CameraHeightAdjustment = 0f;
        CameraAdjustmentDelta = 0f;
        LadderYPos = 0f;
        IsOnLadder = false;
        FallTime = 0f;
        HeadBobPos = 0f;
        HeadBobInc = true;
        IsJumpActive = false;
        TimeSinceJump = 0f;
        IsOnGround = false;
        // Seeding both heights with the spawn height keeps the first fall or jump step from
        // starting at a stale value.
        WantedYPos = Position.y;
        LastYPos = WantedYPos;
        SetStand();
        MultiPositionButton.spriteName = "SoldierStanding";
        SetAdjustButtonsState( true );
        transform.position = Position;
        transform.rotation = Rotation;
        IsSpawnReady = true;
    }

    /// <summary>
    /// Greys out and blocks the posture button while on a ladder, and restores it on leaving.
    /// </summary>
    private void SetAdjustButtonsState( bool CanUse )
    {
        MultiPositionButton.parent.collider2D.enabled = CanUse;
        if ( CanUse )
        {
            MultiPositionButton.alpha = 1f;
        }
        else
        {
            MultiPositionButton.alpha = 0.5f;
        }
    }

    public string ActiveCameraAdjustMode { get; private set; }
    /// <summary>
    /// With H the base height times the multiplier, prone targets an offset of -0.8H and crouch
    /// -0.5H; for H = 4 that gives controller heights 0.8 and 2. Speed, bob size and bob speed are
    /// divided by the posture divisor, so Speed 1 becomes 0.1 when prone.
    /// </summary>
    private void AdjustCamera( string Mode )
    {
        float TargetHeight = 0f;
        AdjustmentDivision = 0f;
        ActiveCameraAdjustMode = Mode;
        switch ( Mode )
        {
            case "prone":
                {
                    TargetHeight = -( BaseControllerHeight * SelfControllerMulti - ( BaseControllerHeight * SelfControllerMulti / 5f ) );
                    AdjustmentDivision = 10f;
                    break;
                }
            case "crouch":
                {

                    TargetHeight = -( BaseControllerHeight * SelfControllerMulti - ( BaseControllerHeight * SelfControllerMulti / 2f ) );
                    AdjustmentDivision = 2f;
                    break;
                }
            case "standing":
                {
                    TargetHeight = 0f;
                    AdjustmentDivision = 1f;
                    break;
                }
        }


        // DoJump refuses any nonzero target offset, so the jump button is greyed for every posture
        // but standing.
        switch ( Mode )
        {
            case "prone":
                {
                    JumpButton.spriteName = "GrayRedButton";
                    break;
                }
            case "crouch":
                {
                    JumpButton.spriteName = "GrayRedButton";
                    break;
                }
            case "standing":
                {
                    JumpButton.spriteName = "RedButton";
                    break;
                }
        }

        CameraHeightAdjustment = TargetHeight;
        CurSpeed = Speed / AdjustmentDivision;
        CurMaxHeadBob = MaxHeadBob / AdjustmentDivision;
        CurHeadBobSpeed = HeadBobSpeed / AdjustmentDivision;
        // Restarting the ramp makes the visible height glide to the new target in
        // CalculateCameraHeightAndMovement instead of snapping.
        CameraAdjustmentDelta = 0f;
        SelfCharController.height = ( BaseControllerHeight * SelfControllerMulti ) + CameraHeightAdjustment;
        // The centre sits at minus half the height, so the capsule hangs below the transform,
        // whose origin is the top of the body.
        SelfCharController.center = new Vector3( SelfCharController.center.x, -( SelfCharController.height / 2f ), SelfCharController.center.z );
        SelfCharController.radius = BaseControllerRadius * SelfControllerMulti;
        SelfCollider.height = SelfCharController.height;
        SelfCollider.center = SelfCharController.center;
    }

    public void SetProne()
    {
        AdjustCamera( "prone" );
    }

    public void SetCrouch()
    {
        AdjustCamera( "crouch" );
    }

    public void SetStand()
    {
        AdjustCamera( "standing" );
    }

    /// <summary>
    /// Cycles standing, crouch, prone and back to standing, updating the button icon; ignored on a
    /// ladder or while airborne.
    /// </summary>
    public void SetNextPos()
    {
        if ( IsOnLadder || ! IsOnGround )
        {
            return;
        }
        switch ( ActiveCameraAdjustMode )
        {
            case "standing":
                {
                    SetCrouch();
                    MultiPositionButton.spriteName = "SoldierCrouching";
                    break;
                }
            case "crouch":
                {
                    SetProne();
                    MultiPositionButton.spriteName = "SoldierProne";
                    break;
                }
            case "prone":
                {
                    SetStand();
                    MultiPositionButton.spriteName = "SoldierStanding";
                    break;
                }
        }
    }

    /// <summary>
    /// Only starts a jump; UpdatePositionToGround applies the rise over the next 0.3 seconds. A
    /// nonzero target offset means crouched or prone, which blocks jumping.
    /// </summary>
    public void DoJump()
    {
        if ( IsJumpActive || ! IsOnGround || IsOnLadder || ! MovementEnabled)
        {
            return;
        }
        if ( CameraHeightAdjustment != 0f )
        {
            return;
        }
        IsJumpActive = true;
        TimeSinceJump = 0f;
    }

    /// <summary>
    /// Button flags are kept apart from keyboard flags, so the per-frame keyboard poll cannot clear
    /// a held on-screen button.
    /// </summary>
    public void SetWalkFWD( bool IsActive )
    {
        FWD_Walk = IsActive;
    }

    public void SetWalkBWD( bool IsActive )
    {
        BWD_Walk = IsActive;
    }

    public void SetWalkLFT( bool IsActive )
    {
        LFT_Walk = IsActive;
    }

    public void SetWalkRGT( bool IsActive )
    {
        RGT_Walk = IsActive;
    }

    /// <summary>
    /// Plays a random clip from the current surface's list. Random.Range with int bounds excludes
    /// the upper bound, so every index can be picked, and each surface's list must hold at least
    /// one clip.
    /// </summary>
    private void PlayFootstep()
    {
        switch ( CurGroundSurface )
        {
            case GroundSurface.Dirt:
                {
                    PlayerManager.Instance.SelfAudioSource.PlayOneShot( DirtFootsteps[ Random.Range( 0, DirtFootsteps.Count ) ] );
                    break;
                }
            case GroundSurface.Sand:
                {
                    PlayerManager.Instance.SelfAudioSource.PlayOneShot( SandFootsteps[ Random.Range( 0, SandFootsteps.Count ) ] );
                    break;
                }
            case GroundSurface.Wood:
                {
                    PlayerManager.Instance.SelfAudioSource.PlayOneShot( WoodFootsteps[ Random.Range( 0, WoodFootsteps.Count ) ] );
                    break;
                }
        }
    }

    /// <summary>
    /// Swings HeadBobPos between plus and minus CurMaxHeadBob while any walk input or vertical
    /// joystick deflection is present, and plays a footstep at each turn when grounded or on a
    /// ladder and not jumping. The rate is HeadBobSpeed times CurSpeed/Speed, so slowing at the
    /// zone edge also slows the bob: HeadBobSpeed 2 at half speed gives 1 unit per second.
    /// </summary>
    private void CalculateHeadBob()
    {
        if ( KEYB_FWD_WALK || KEYB_BWD_WALK || KEYB_LFT_WALK || KEYB_RGT_WALK || FWD_Walk || BWD_Walk || LFT_Walk || RGT_Walk || ( MovementJoystick.Instance != null && ! Mathf.Approximately( MovementJoystick.Instance.PercentMovement.y, 0f ) ) )
        {
            // The sum of both joystick axes scales the bob rate, e.g. y 0.5 and x 0.25 give 0.75;
            // with no deflection the factor below falls back to 1.
            float JoystickMoveMod = Mathf.Abs( MovementJoystick.Instance.PercentMovement.y ) + Mathf.Abs( MovementJoystick.Instance.PercentMovement.x );
            CurHeadBobSpeed = HeadBobSpeed * ( CurSpeed / Speed );
            if ( HeadBobInc )
            {
                HeadBobPos += Time.deltaTime * CurHeadBobSpeed * ( JoystickControls && ! Mathf.Approximately( JoystickMoveMod, 0f ) ? JoystickMoveMod : 1f );
                if ( HeadBobPos >= CurMaxHeadBob )
                {
                    HeadBobInc = false;
                    if ( IsOnGround || IsOnLadder )
                    {
                        if ( ! IsJumpActive )
                        {
                            PlayFootstep();
                        }
                    }
                }
            }
            else
            {
                HeadBobPos -= Time.deltaTime * CurHeadBobSpeed * ( JoystickControls && ! Mathf.Approximately( JoystickMoveMod, 0f ) ? JoystickMoveMod : 1f );
                if ( HeadBobPos <= -CurMaxHeadBob )
                {
                    HeadBobInc = true;
                    if ( IsOnGround || IsOnLadder )
                    {
                        if ( ! IsJumpActive )
                        {
                            PlayFootstep();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls the keyboard when enabled, then advances the posture offset lerp. Posture keys are
    /// checked stand, crouch, prone, so holding several ends in prone. Unlike SetNextPos, these
    /// keys work on ladders and in the air and leave the button icon unchanged.
    /// </summary>
    private void CalculateCameraHeightAndMovement()
    {

        if ( KeyboardControls )
        {
            KEYB_FWD_WALK = Input.GetKey( KeyCode.W );
            KEYB_BWD_WALK = Input.GetKey( KeyCode.S );
            KEYB_LFT_WALK = Input.GetKey( KeyCode.A );
            KEYB_RGT_WALK = Input.GetKey( KeyCode.D );

            KEY_Stand = Input.GetKey( KeyCode.Z );
            KEY_Crouch = Input.GetKey( KeyCode.X );
            KEY_Prone = Input.GetKey( KeyCode.C );
            KEY_Jump = Input.GetKey( KeyCode.Space );

            if ( KEY_Stand )
            {
                SetStand();
            }
            if ( KEY_Crouch )
            {
                SetCrouch();
            }
            if ( KEY_Prone )
            {
                SetProne();
            }
            if ( KEY_Jump )
            {
                DoJump();
            }
        }

        // The factor climbs by deltaTime up to 1, so the lerp closes faster over time and lands
        // exactly on the target after one second; at 0.5 seconds, half the remaining gap closes
        // that frame.
        if ( CameraAdjustmentDelta < 1f )
        {
            CameraAdjustmentDelta = Mathf.Clamp( CameraAdjustmentDelta + Time.deltaTime, 0f, 1f );
        }
        CurHeightAdjustment = Mathf.Lerp( CurHeightAdjustment, CameraHeightAdjustment, CameraAdjustmentDelta );
    }

    public bool OutRangeWarningActive { get; private set; }

    /// <summary>
    /// Barbed wire deals 0.03 damage at most once per second; Update counts the cooldown down and
    /// lets it go below zero.
    /// </summary>
    void OnControllerColliderHit( ControllerColliderHit Obj )
    {
        if ( ControllerHitCooldown > 0f )
        {
            return;
        }
        switch ( LayerMask.LayerToName( Obj.gameObject.layer ) )
        {
            case "BarbedWire":
                {
                    PlayerManager.Instance.PlayerTakeDamage( 0.03f, true );
                    ControllerHitCooldown = 1f;
                    break;
                }
        }
    }

    /// <summary>
    /// A ladder is entered only when the posture offset has fully returned to zero, and climbing
    /// starts from the current height.
    /// </summary>
    void OnTriggerEnter( Collider Trigger )
    {
        switch ( LayerMask.LayerToName( Trigger.gameObject.layer ) )
        {
            case "Ladder":
                {
                    if ( CurHeightAdjustment == 0f )
                    {
                        IsOnLadder = true;
                        LadderYPos = transform.position.y;
                        SetAdjustButtonsState( false );
                    }
                    break;
                }
        }
    }

    void OnTriggerExit( Collider Trigger )
    {
        switch ( LayerMask.LayerToName( Trigger.gameObject.layer ) )
        {
            case "Ladder":
                {
                    IsOnLadder = false;
                    SetAdjustButtonsState( true );
                    break;
                }
        }
    }

    private float LastGroundDist = 0f;
    private float LastPercentDistFromCenter = 0f;
    /// <summary>
    /// Leaving the game or lacking a spawn clears IsSpawnReady, so SetSpawn must run again before
    /// movement resumes. Ground probing runs first, so fall, jump and IsOnGround state is current
    /// when input reaches DoJump.
    /// </summary>
    private void Update()
    {
        if ( ! GamemodeManager.Instance.isInGame || ! IsSpawnReady )
        {
            IsSpawnReady = false;
            return;
        }
        ControllerHitCooldown -= Time.deltaTime;
        UpdatePositionToGround();
        CalculateCameraHeightAndMovement();
        if ( MovementEnabled )
        {
            const float MapScale = 150f;
            // Scaled so the fixed centre point gives 10, 135 units away gives 1 and 150 units
            // gives 0; farther out it goes negative. Only horizontal distance counts.
            float PercentDistFromCenter = ( MapScale - Vector3.Distance( new Vector3( transform.position.x, 0f, transform.position.z ), new Vector3( -240f, 0f, -1342f ) ) ) / MapScale * 10f;
            
            // Moving inward restores posture speed and hides the warning only if this code showed
            // it. Moving outward multiplies speed by the previous value clamped to 0.01..1, which
            // slows the player only past 135 units: 142.5 units gives half speed. With no change,
            // the current speed is kept.
            if ( PercentDistFromCenter > LastPercentDistFromCenter )
            {
                CurSpeed = Speed / AdjustmentDivision;
                if ( PlayerManager.Instance.NewWaveCountdown.activeInHierarchy && OutRangeWarningActive )
                {
                    PlayerManager.Instance.NewWaveCountdown.SetActive( false );
                    OutRangeWarningActive = false;
                }
            }
            else if ( PercentDistFromCenter < LastPercentDistFromCenter )
            {
                CurSpeed = ( Speed / AdjustmentDivision ) * Mathf.Clamp( LastPercentDistFromCenter, 0.01f, 1f );
                // Below 1, the countdown object is reused to show the boundary warning, unless it
                // is already visible.
                if ( PercentDistFromCenter < 1f )
                {
                    if ( ! PlayerManager.Instance.NewWaveCountdown.activeInHierarchy )
                    {
                        PlayerManager.Instance.NewWaveCountdown.SetActive( true );
                        PlayerManager.Instance.NextWaveLabel.text = "You can't leave the battle zone! [dd6666]Turn back now[-]";
                        OutRangeWarningActive = true;
                    }
                }
            }

            LastPercentDistFromCenter = PercentDistFromCenter;
            CalculateHeadBob();

            Vector3 CalcMove = Vector3.zero;
            // Forward wins over back and right over left; when one of each is held, both
            // components use half speed.
            if ( KeyboardControls || ButtonControls )
            {
                if ( FWD_Walk || KEYB_FWD_WALK )
                {
                    // On a ladder, forward climbs by raising the ladder target height instead of
                    // moving sideways.
                    if ( IsOnLadder )
                    {
                        LadderYPos += ( CurSpeed ) * Time.deltaTime;
                    }
                    else
                    {
                        CalcMove += CameraTransform.forward * ( ( RGT_Walk || LFT_Walk || KEYB_RGT_WALK || KEYB_LFT_WALK ) ? CurSpeed / 2f : CurSpeed ) * Time.deltaTime;
                    }
                }
                else if ( BWD_Walk || KEYB_BWD_WALK )
                {
                    if ( IsOnLadder )
                    {
                        // Backing down within 5 units of the ground detaches from the ladder; this
                        // frame's descent step still applies.
                        if ( LastGroundDist <= 5f )
                        {
                            IsOnLadder = false;
                            SetAdjustButtonsState( true );
                        }
                        LadderYPos -= ( CurSpeed ) * Time.deltaTime;
                    }
                    else
                    {
                        CalcMove += -CameraTransform.forward * ( ( RGT_Walk || LFT_Walk || KEYB_RGT_WALK || KEYB_LFT_WALK ) ? CurSpeed / 2f : CurSpeed ) * Time.deltaTime;
                    }
                }
                if ( RGT_Walk || KEYB_RGT_WALK )
                {
                    CalcMove += CameraTransform.right * ( ( FWD_Walk || BWD_Walk || KEYB_FWD_WALK || KEYB_BWD_WALK ) ? CurSpeed / 2f : CurSpeed ) * Time.deltaTime;
                }
                else if ( LFT_Walk || KEYB_LFT_WALK )
                {
                    CalcMove += -CameraTransform.right * ( ( FWD_Walk || BWD_Walk || KEYB_FWD_WALK || KEYB_BWD_WALK ) ? CurSpeed / 2f : CurSpeed ) * Time.deltaTime;
                }
            }

            // Joystick input adds to keyboard and button input. Vertical deflection climbs or
            // moves forward, and sideways deflection strafes even on a ladder.
            if ( JoystickControls )
            {
                Vector2 MoveJoy = MovementJoystick.Instance.PercentMovement;
                if ( ! Mathf.Approximately( MoveJoy.y, 0f ) )
                {
                    if ( IsOnLadder )
                    {
                        // Pulling down near the ground leaves the ladder, as the back input does.
                        if ( MoveJoy.y < 0f && LastGroundDist <= 5f )
                        {
                            IsOnLadder = false;
                            SetAdjustButtonsState( true );
                        }
                        LadderYPos += ( MoveJoy.y * CurSpeed ) * Time.deltaTime;
                    }
                    else
                    {
                        CalcMove += CameraTransform.forward * MoveJoy.y * CurSpeed * Time.deltaTime;
                    }
                }
                if ( !Mathf.Approximately(MoveJoy.x, 0f) )
                {
                    CalcMove += CameraTransform.right * MoveJoy.x * CurSpeed * Time.deltaTime;
                }
            }

            // Height is eased towards the ground target plus bob plus posture offset at deltaTime
            // times 20, about a third of the gap per frame at 60 fps. Only the horizontal part of
            // CalcMove goes through the controller, so camera pitch never moves the player up or
            // down.
            transform.position = Vector3.Lerp( transform.position, new Vector3( transform.position.x, WantedYPos + HeadBobPos + CurHeightAdjustment, transform.position.z ), Time.deltaTime * 20f );
            SelfCharController.Move( new Vector3( CalcMove.x, 0f, CalcMove.z ) );

            // Published 0.3 units below the transform; the radar and the distance-based removal
            // read this value.
            PlayerManager.Instance.PlayerPosition = transform.position + ( Vector3.down * 0.3f );
        }
        else
        {
            // With movement disabled, the height snaps to its target without bob, so a frozen
            // player still follows ground and posture changes.
            transform.position = new Vector3( transform.position.x, WantedYPos + CurHeightAdjustment, transform.position.z );
        }
    }

    public enum GroundSurface
    {
        Dirt,
        Wood,
        Sand,
    }

    private float ControllerHitCooldown = 0f;

    /// <summary>
    /// Sphere-casts 500 units down with radius 0.2, sets the surface type from the hit's tag, then
    /// derives WantedYPos from the ground, ladder, jump or fall state. If nothing is hit, all
    /// height state stays as it was this frame.
    /// </summary>
    private void UpdatePositionToGround()
    {
        Vector3 GroundPos = Vector3.zero;
        RaycastHit TargetHit = new RaycastHit();
        // The origin is half the standing height below the transform, raised by the posture
        // offset, so it keeps the same height above ground in every posture: with H 4 it is 2
        // above ground standing, and still 2 when crouched at offset -2.
        if ( Physics.SphereCast( transform.position - Vector3.up * ( BaseControllerHeight * SelfControllerMulti ) / 2f - Vector3.up * CurHeightAdjustment, 0.2f, -Vector3.up, out TargetHit, 500f, (int)RaycastHitLayers ) )
        {
            GroundPos = TargetHit.point;
            LastGroundDist = TargetHit.distance;
            switch ( TargetHit.collider.tag )
            {
                // Unknown tags count as dirt; water resets the player and leaves the surface
                // unchanged.
                case "Dirt":
                default:
                    {
                        CurGroundSurface = GroundSurface.Dirt;
                        break;
                    }
                case "Sand":
                    {
                        CurGroundSurface = GroundSurface.Sand;
                        break;
                    }
                case "Wood":
                    {
                        CurGroundSurface = GroundSurface.Wood;
                        break;
                    }
                case "Water":
                    {
                        PlayerManager.Instance.ResetPlayerPosition();
                        break;
                    }
            }
            if ( IsOnLadder )
            {
                CurGroundSurface = GroundSurface.Wood;
            }
        }
        if ( GroundPos != Vector3.zero )
        {
            // The transform rests one full scaled height above the ground point, matching the
            // capsule that hangs below it.
            WantedYPos = GroundPos.y + ( BaseControllerHeight * SelfControllerMulti );
            if ( IsOnLadder )
            {
                WantedYPos = LadderYPos;
            }
            else if ( LastGroundDist <= 1f )
            {
                // Within 1 unit of the ground, the target is blended towards the previous height
                // by deltaTime times 0.01, about 0.0002 at 60 fps.
                WantedYPos = Mathf.Lerp( WantedYPos, LastYPos, Time.deltaTime * 0.01f );
            }
            // Rounded to hundredths, e.g. 3.14159 becomes 3.14, so changes under 0.005 leave the
            // target unchanged.
            WantedYPos = Mathf.Round( WantedYPos * 100f ) / 100f;

            // Cleared here and set again only by the landing branch, so jumping and falling both
            // count as airborne.
            IsOnGround = false;
            if ( IsJumpActive )
            {
                TimeSinceJump += Time.deltaTime;
                // Each frame the height rises by (0.3 - t)/0.3 times 1.25 times the gravity
                // magnitude times deltaTime, tapering to zero at 0.3 seconds; with gravity -9.81
                // the whole jump rises about 1.84 units before falling takes over.
                WantedYPos = LastYPos + ( ( ( 0.3f - TimeSinceJump ) / 0.3f ) * 1.25f * Mathf.Abs( Physics.gravity.y ) * Time.deltaTime );

                if ( TimeSinceJump >= 0.3f )
                {
                    IsJumpActive = false;
                }
            }
            else if ( WantedYPos < LastYPos && LastGroundDist > 1f )
            {
                // Descent speed starts at 0.45 times gravity and grows by 37.5 times 0.45 per
                // second of falling; with gravity -9.81 that is 4.41 units per second at first and
                // about 21.3 after one second.
                WantedYPos = LastYPos + Time.deltaTime * ( ( Physics.gravity.y - ( FallTime * 37.5f ) ) * 0.45f );
                FallTime += Time.deltaTime;
                IsOnGround = false;
                if ( YPosBeforeOffGround == float.MinValue )
                {
                    YPosBeforeOffGround = WantedYPos;
                }
            }
            else
            {
                // On landing, a drop of 2.5 units or more plays a footstep, and 5 or more deals
                // drop/200 damage, e.g. 0.05 for a 10-unit drop.
                if ( YPosBeforeOffGround != float.MinValue )
                {
                    if ( YPosBeforeOffGround - WantedYPos >= 2.5f )
                    {
                        PlayFootstep();
                    }
                    if ( YPosBeforeOffGround - WantedYPos >= 5f )
                    {
                        PlayerManager.Instance.PlayerTakeDamage( ( ( YPosBeforeOffGround - WantedYPos ) / 20f ) / 10f, true );
                    }
                }
                YPosBeforeOffGround = float.MinValue;
                FallTime = 0f;
                IsOnGround = true;
            }
            LastYPos = WantedYPos;
        }
    }
}
