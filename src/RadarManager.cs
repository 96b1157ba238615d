/*
 * Shows enemies as dots around the player on a radar widget. Callers register or refresh a blip
 * with SetBlip under their own ID, and the colour comes from the enemy's AI state. Update places
 * every active blip each frame from the enemy's offset to PlayerManager's player position, scaled
 * by zoom and optionally turned by camera yaw. SetRadarState can switch the radar offline, which
 * stops both new blips and per-frame updates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places enemy blips around the player on the radar. Blips are reused by ID and hidden rather than
/// destroyed when removed; clearing destroys them.
/// </summary>
public class RadarManager : MonoBehaviour
{
    public static RadarManager Instance;

    private List<StoredBlipData> BlipData = new List<StoredBlipData>();

    public GameObject BlipTemplate;

    public Color DeadBlipColor;
    public Color IdleBlipColor;
    public Color SuspectBlipColor;
    public Color SeenBlipColor;

    public bool DoRotate = false;

    /// <summary>
    /// Enemies farther than this are pinned to the radar edge at this distance.
    /// </summary>
    private float RadarRange = 220f;
    /// <summary>
    /// Radar units per world unit; ZoomIn and ZoomOut keep it at 0.5, 1, 1.5 or 2.
    /// </summary>
    private float ZoomLevel = 0.5f;

    public UISprite RadarPlayer;
    public UILabel RadarOfflineLabel;
    public UISprite RadarInner;
    private bool IsRadarWorking = true;

    private void Awake()
    {
        Instance = this;
    }

    public void SetRadarState( bool IsWorking = true )
    {
        RadarPlayer.enabled = IsWorking;
        RadarOfflineLabel.enabled = ! IsWorking;
        RadarInner.spriteName = IsWorking ? "RadarInner" : "MinimapDot";
        IsRadarWorking = IsWorking;
    }

    /// <summary>
    /// Returns the list index of the blip with this caller ID, or -1, by linear search; the other
    /// methods use this index, not the ID, to reach the record.
    /// </summary>
    public int GetBlipID( int BlipID )
    {
        for ( int i = 0; i < BlipData.Count; i++ )
        {
            if ( BlipData[ i ].BlipID == BlipID )
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// An existing blip is shown again and recoloured but keeps the enemy it was created with; a
    /// new one is instantiated from the template under this object. States not listed keep the idle
    /// colour.
    /// </summary>
    public void SetBlip( int BlipID, EnemyHandler BlipEnemyHandler, EnemyHandler.AIState EnemyState )
    {
        if ( ! IsRadarWorking )
        {
            return;
        }
        int TargetBlipID = GetBlipID( BlipID );
        Color BlipColor = IdleBlipColor;
        switch ( EnemyState )
        {
            case EnemyHandler.AIState.Dead:
                {
                    BlipColor = DeadBlipColor;
                    break;
                }
            case EnemyHandler.AIState.Idle:
                {
                    BlipColor = IdleBlipColor;
                    break;
                }
            case EnemyHandler.AIState.SuspectsPlayer:
                {
                    BlipColor = SuspectBlipColor;
                    break;
                }
            case EnemyHandler.AIState.SeenPlayer:
                {
                    BlipColor = SeenBlipColor;
                    break;
                }
        }
        if ( TargetBlipID >= 0 )
        {
            BlipData[ TargetBlipID ].BlipActive = true;
            BlipData[ TargetBlipID ].BlipObject.SetActive( true );
            BlipData[ TargetBlipID ].BlipColor = BlipColor;
        }
        else
        {
            GameObject BlipObject = NGUITools.AddChild( gameObject, BlipTemplate );
            BlipData.Add( new StoredBlipData( BlipID, BlipEnemyHandler, BlipObject ) );
            TargetBlipID = GetBlipID( BlipID );
            // A new record starts at scale 0; UpdateBlipScales clamps it up to 1 on the next
            // frame.
            BlipData[ TargetBlipID ].BlipColor = BlipColor;
        }
    }

    public void RemoveBlip( int BlipID )
    {
        int TargetBlipID = GetBlipID( BlipID );
        if ( TargetBlipID >= 0 )
        {
            SetBlipStateAtPos( false, TargetBlipID );
            BlipData[ TargetBlipID ].BlipActive = false;
        }
    }

    /// <summary>
    /// Each blip is hidden and destroyed before the list is emptied, so any ID can later create a
    /// fresh blip.
    /// </summary>
    public void ClearBlips()
    {
        for ( int i = 0; i < BlipData.Count; i++ )
        {
            RemoveBlip( BlipData[ i ].BlipID );
            Destroy( BlipData[ i ].BlipObject );
        }
        BlipData.Clear();
    }

    private void SetBlipState( bool Active, int ID )
    {
        SetBlipStateAtPos( Active, GetBlipID( ID ) );
    }

    private void SetBlipStateAtPos( bool Active, int ID )
    {
        if ( BlipData.Count <= ID )
        {
            return;
        }
        BlipData[ ID ].BlipObject.SetActive( Active );
        BlipData[ ID ].BlipActive = Active;
    }

    public void SetBlipAggro( int BlipID )
    {
        int TargetBlipID = GetBlipID( BlipID );
        if ( TargetBlipID >= 0 )
        {
            BlipData[ TargetBlipID ].BlipScale = 2f;
        }
    }

    /// <summary>
    /// An aggro scale of 2 shrinks by 1 per second, back to 1 after one second, and never leaves
    /// 1..2.
    /// </summary>
    private void UpdateBlipScales()
    {
        for ( int i = 0; i < BlipData.Count; i++ )
        {
            BlipData[ i ].BlipScale -= Time.deltaTime;
            BlipData[ i ].BlipScale = Mathf.Clamp( BlipData[ i ].BlipScale, 1f, 2f );
        }
    }

    private void Update()
    {
        if ( ! IsRadarWorking )
        {
            return;
        }
        UpdateBlipScales();
        Vector3 PlayerPosition = PlayerManager.Instance.PlayerPosition;
        Quaternion CameraRotation = GameCameraManager.Instance.MainCamera.transform.rotation;

        float RotationSin = 0f;
        float RotationCos = 0f;
        // Camera yaw is turned into sin and cos once per frame; with DoRotate off they stay zero
        // and are not used.
        if ( DoRotate )
        {
            RotationSin = Mathf.Sin( ( CameraRotation.eulerAngles.y ) * Mathf.Deg2Rad );
            RotationCos = Mathf.Cos( ( CameraRotation.eulerAngles.y ) * Mathf.Deg2Rad );
        }
        for ( int i = 0; i < BlipData.Count; i++ )
        {
            if ( ! BlipData[ i ].BlipActive )
            {
                continue;
            }
            // Distance is full 3D, so height difference counts towards the range.
            float DistFromPlayer = Vector3.Distance( PlayerPosition, BlipData[ i ].BlipEnemyHandler.transform.position );
            SetBlipStateAtPos( true, i );
            Vector3 NormalVector = ( BlipData[ i ].BlipEnemyHandler.transform.position - PlayerPosition ).normalized;
            if ( DistFromPlayer <= RadarRange )
            {

                // Direction times distance is the enemy's offset, so this takes its x and z times
                // zoom: an enemy 100 units east at zoom 0.5 lands 50 units right.
                Vector2 PositionVector = new Vector2( ( NormalVector * ( DistFromPlayer * ZoomLevel ) ).x, ( NormalVector * ( DistFromPlayer * ZoomLevel ) ).z );
                if ( DoRotate )
                {
                    float XTemp = PositionVector.x;
                    float YTemp = PositionVector.y;
                    // Standard 2D rotation of the offset by the camera yaw.
                    PositionVector.x = ( RotationCos * XTemp ) - ( RotationSin * YTemp );
                    PositionVector.y = ( RotationSin * XTemp ) + ( RotationCos * YTemp );
                }
                BlipData[ i ].BlipObject.transform.localPosition = PositionVector;
                UISprite BlipSprite = BlipData[ i ].BlipObject.GetComponent<UISprite>();
                BlipSprite.spriteName = "MinimapDot";
                BlipSprite.depth = 3;
                // Size is 30 times aggro scale times zoom, 15 at scale 1 and zoom 0.5; it is
                // rewritten only when it changes.
                if ( BlipSprite.width != Mathf.RoundToInt(30f * BlipData[i].BlipScale * ZoomLevel))
                {
                    BlipSprite.width = Mathf.RoundToInt( 30f * BlipData[ i ].BlipScale * ZoomLevel );
                    BlipSprite.height = Mathf.RoundToInt( 30f * BlipData[ i ].BlipScale * ZoomLevel );
                }
                if ( BlipSprite.color != BlipData[ i ].BlipColor)
                {
                    BlipSprite.color = BlipData[ i ].BlipColor;
                }
            }
            else
            {
                // Out of range, the direction is stretched to the range limit so the blip sits on
                // the edge, drawn at depth 2 beneath in-range blips.
                Vector3 PositionVector = new Vector2( ( ( NormalVector * ( RadarRange * ZoomLevel ) ).x ), ( NormalVector * ( RadarRange * ZoomLevel ) ).z );
                if ( DoRotate )
                {
                    float XTemp = PositionVector.x;
                    float YTemp = PositionVector.y;
                    PositionVector.x = ( RotationCos * XTemp ) - ( RotationSin * YTemp );
                    PositionVector.y = ( RotationSin * XTemp ) + ( RotationCos * YTemp );
                }
                BlipData[ i ].BlipObject.transform.localPosition = PositionVector;
                UISprite BlipSprite = BlipData[ i ].BlipObject.GetComponent<UISprite>();
                BlipSprite.spriteName = "MinimapDot";
                BlipSprite.depth = 2;
                BlipSprite.width = Mathf.RoundToInt( 30f * BlipData[ i ].BlipScale * ZoomLevel );
                BlipSprite.height = Mathf.RoundToInt( 30f * BlipData[ i ].BlipScale * ZoomLevel );
                BlipSprite.color = BlipData[ i ].BlipColor;
            }
        }
    }

    /// <summary>
    /// Steps zoom up by 0.5 until it reaches 2.
    /// </summary>
    public void ZoomOut()
    {
        if ( ZoomLevel < 2f )
        {
            ZoomLevel += 0.5f;
        }
    }

    public void ZoomIn()
    {
        if ( ZoomLevel > 0.5f )
        {
            ZoomLevel -= 0.5f;
        }
    }
}
