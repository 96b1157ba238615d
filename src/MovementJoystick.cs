using UnityEngine;

/// <summary>
/// Moves a joystick graphic towards a joystick movement
/// </summary>
public class MovementJoystick : MonoBehaviour
{
    /// <summary>
    /// The joystick gameobject handler instance
    /// </summary>
    public static MovementJoystick Instance;

    /// <summary>
    /// The gameobject to move around the joystick base
    /// </summary>
    public GameObject JoystickObject;

    /// <summary>
    /// The sprite of the JoystickObject (used for changing sprite)
    /// </summary>
    private UISprite JoystickSprite;

    /// <summary>
    /// The center of the joystick base
    /// </summary>
    private Vector2 CenterPoint = Vector2.zero;

    /// <summary>
    /// Used to calculate the (increased) movement speed instead of chaning the objects movement directly
    /// </summary>
    private Vector2 CurPos = Vector2.zero;

    /// <summary>
    /// How much the player has moved the joystick stick
    /// </summary>
    public Vector2 PercentMovement
    {
        get;
        private set;
    }

    /// <summary>
    /// Lerp speed to move the joystick stick graphic
    /// </summary>
    public float LerpSpeed = 10;

    /// <summary>
    /// The distance from the center point of the base which the joystick stick can be moved
    /// </summary>
    public float MoveDistance = 50;

    /// <summary>
    /// Whether the joystick input is enabled
    /// </summary>
    private bool isEnabled = true; 

    /// <summary>
    /// Runs when the gameobject is enabled
    /// </summary>
    void OnEnable()
    {
        // Instance is set on enable rather than Awake, so it points to the most recently enabled
        // joystick.
        Instance = this;
        JoystickSprite = JoystickObject.GetComponent<UISprite>();

        // Each enable recentres the stick and zeroes PercentMovement.
        ResetPosition();

        if (!JoystickSprite)
        {
            Debug.LogWarning("Failed to find Joystick UISprite!");
        }
    }

    /// <summary>
    /// Runs when the gameobject is disabled
    /// </summary>
    void OnDisable()
    {

    }

    /// <summary>
    /// Enables/disables the joystick input - Also disables it's visuals
    /// </summary>
    /// <param name="Enable">Whether or not to enable the joystick</param>
    public void SetJoystickEnabled(bool Enable)
    {
        isEnabled = Enable;
        JoystickSprite.enabled = Enable;
        // This deactivates the stick's parent, which hides the whole control and not just the
        // stick.
        JoystickObject.transform.parent.gameObject.SetActive(Enable);
    }

    /// <summary>
    /// Runs when you drag with the finger on the joystick
    /// </summary>
    /// <param name="Movement">The movement vector of your finger</param>
    void OnDrag(Vector2 Movement)
    {
        if (!isEnabled) return;

        if (JoystickButtonAlpha.Instance != null) JoystickButtonAlpha.Instance.JoystickTouched();

        // Drag deltas are scaled by sprite size. A sprite 90 wide halves horizontal deltas (90 /
        // 180 = 0.5). CurPos itself is never clamped, so after overshooting the rim the finger
        // must come back the same distance before the stick leaves the edge.
        CurPos += new Vector2(Movement.x * (JoystickSprite.width / 180f), Movement.y * (JoystickSprite.height / 113f));
        
        SetPosition(CurPos);
    }

    /// <summary>
    /// Runs when you release the finger from the joystick
    /// </summary>
    void OnDragEnd()
    {
        if (!isEnabled) return;

        if (JoystickButtonAlpha.Instance != null) JoystickButtonAlpha.Instance.JoystickStopTouched();

        ResetPosition();
    }

    /// <summary>
    /// Resets the position of the joystick stick to the center of the base
    /// </summary>
    public void ResetPosition()
    {
        SetPosition(Vector2.zero);
        // Clearing CurPos together with the display makes the next drag start from the centre.
        CurPos = Vector2.zero;
    }

    /// <summary>
    /// Sets the position of the joystick stick
    /// </summary>
    /// <param name="Position">The delta position vector to set the stick to</param>
    /// <param name="IsPercentage">Whether or not the position vector is a vector percentage</param>
    public void SetPosition(Vector2 Position, bool IsPercentage = false)
    {
        // A percentage is turned into units, e.g. (0.5, 0) with MoveDistance 50 becomes (25, 0).
        if (IsPercentage) Position = new Vector2(Position.x * MoveDistance, Position.y * MoveDistance);

        // Each axis is clamped to the absolute parts of the unit direction times MoveDistance,
        // which keeps the stick inside a circle. (100, 0) clamps to (50, 0), while (30, 40)
        // already has length 50 and stays. At zero the direction is zero, so the result is zero.
        Vector2 NewVec = (CenterPoint - Position).normalized;
        Vector2 DistVec = new Vector2((NewVec * MoveDistance).x, (NewVec * MoveDistance).y);

        Position = new Vector2(Mathf.Clamp(Position.x, -Mathf.Abs(DistVec.x), Mathf.Abs(DistVec.x)),
                                Mathf.Clamp(Position.y, -Mathf.Abs(DistVec.y), Mathf.Abs(DistVec.y)));

        // After clamping, each axis lies in -1 to 1.
        PercentMovement = new Vector2(Position.x / MoveDistance, Position.y / MoveDistance);

        // At full deflection the stick tilts 20 degrees, against the x direction.
        JoystickSprite.transform.localEulerAngles = new Vector3(0, 0, PercentMovement.x * -20);
        JoystickSprite.transform.localPosition = Position;
    }
}
