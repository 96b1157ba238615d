using UnityEngine;

/// <summary>
/// The in-game drag-to-look area. A drag turns the main camera the way DragMoveCam does (dragging
/// up pitches down, dragging right turns left), scaled by the options' sensitivity and, while aiming,
/// by the zoom; the options' inversion flips the axes. After the finger stops the turn glides on
/// and fades, for longer with more momentum. The gun's recoil is added on top as it decays.
/// </summary>
public class UIDraggableCamera : MonoBehaviour
{
    /// <summary>
    /// The glide starts at GlideDamping / 10 times the last frame's drag turn per second and fades
    /// at GlideDamping / MomentumAmount per second, so in all it adds MomentumAmount / 10 of that
    /// turn: half of it at the default momentum of 5.
    /// </summary>
    private const float GlideDamping = 20f;

    /// <summary>
    /// Turn speed left from the last drag, in degrees per second (x pitch, y yaw).
    /// </summary>
    private Vector2 GlideVelocity = Vector2.zero;
    private Vector2 TurnThisFrame = Vector2.zero;
    private bool DraggedThisFrame = false;
    private bool IsPressed = false;

    /// <summary>
    /// The recoil already applied to the camera, so only its change is applied each frame.
    /// </summary>
    private float AppliedRecoilX = 0f;
    private float AppliedRecoilY = 0f;

    void OnEnable()
    {
        GlideVelocity = Vector2.zero;
        AppliedRecoilX = GameCameraManager.Instance.TotalRecoilX;
        AppliedRecoilY = GameCameraManager.Instance.TotalRecoilY;
    }

    void OnPress(bool IsDown)
    {
        IsPressed = IsDown;
        if (IsDown)
        {
            GlideVelocity = Vector2.zero;
        }
    }

    void OnDrag(Vector2 Delta)
    {
        // NGUI sends touches to disabled scripts too; the camera only turns during a level.
        if (!enabled || PlayerManager.Instance.IsFollowingBullet)
        {
            return;
        }

        float Scale = GamemodeManager.Instance.MovementSensitivity;
        if (GameCameraManager.Instance.AimMode)
        {
            Scale *= GameCameraManager.Instance.CurAimModeZoom / GameCameraManager.Instance.NormalFOV;
        }

        Vector2 Turn = new Vector2(Delta.y * Scale, -Delta.x * Scale);
        if (GameCameraManager.Instance.InvertY) Turn.x = -Turn.x;
        if (GameCameraManager.Instance.InvertX) Turn.y = -Turn.y;

        TurnCamera(Turn.x, Turn.y);
        TurnThisFrame += Turn;
        DraggedThisFrame = true;
    }

    /// <summary>
    /// Turns the view half round.
    /// </summary>
    public void Turn180()
    {
        if (!enabled || PlayerManager.Instance.IsFollowingBullet)
        {
            return;
        }
        TurnCamera(0f, 180f);
    }

    void LateUpdate()
    {
        if (PlayerManager.Instance.IsFollowingBullet)
        {
            GlideVelocity = Vector2.zero;
            TurnThisFrame = Vector2.zero;
            DraggedThisFrame = false;
            return;
        }

        if (DraggedThisFrame)
        {
            GlideVelocity = TurnThisFrame * (GlideDamping / 10f);
        }
        else if (IsPressed || GameCameraManager.Instance.MomentumAmount <= 0f || GlideVelocity.magnitude < 0.01f)
        {
            GlideVelocity = Vector2.zero;
        }
        else
        {
            GlideVelocity -= GlideVelocity * Mathf.Clamp01(Time.deltaTime * GlideDamping / GameCameraManager.Instance.MomentumAmount);
            TurnCamera(GlideVelocity.x * Time.deltaTime, GlideVelocity.y * Time.deltaTime);
        }
        TurnThisFrame = Vector2.zero;
        DraggedThisFrame = false;

        // The kick is negative pitch (up); as GameCameraManager decays it the view comes back down.
        float RecoilX = GameCameraManager.Instance.TotalRecoilX;
        float RecoilY = GameCameraManager.Instance.TotalRecoilY;
        if (RecoilX != AppliedRecoilX || RecoilY != AppliedRecoilY)
        {
            TurnCamera(RecoilY - AppliedRecoilY, RecoilX - AppliedRecoilX);
            AppliedRecoilX = RecoilX;
            AppliedRecoilY = RecoilY;
        }
    }

    /// <summary>
    /// Adds pitch and yaw (degrees) to the main camera's world rotation, pitch kept in -80..35.
    /// </summary>
    private void TurnCamera(float Pitch, float Yaw)
    {
        Transform CamTransform = GameCameraManager.Instance.MainCamera.transform;
        Vector3 Euler = CamTransform.eulerAngles;
        float CurPitch = Mathf.DeltaAngle(0f, Euler.x);
        CurPitch = Mathf.Clamp(CurPitch + Pitch, -80f, 35f);
        CamTransform.rotation = Quaternion.Euler(CurPitch, Euler.y + Yaw, 0f);
    }
}
