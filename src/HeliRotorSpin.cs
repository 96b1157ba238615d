/*
 * Spins a rotor about one local axis at a speed that rises by SpeedIncRate per second toward
 * MaxSpeed while IsRunning and falls toward zero otherwise. If ParentHelicopter is set, that speed
 * becomes force on it: vertical lift for a Y rotor, a world Z push for an X rotor, and none for a
 * Z rotor.
 */
using UnityEngine;

public class HeliRotorSpin : MonoBehaviour {
    public float InitialSpeed;
    private float CurrentSpeed;
    public float SpeedIncRate = 1.0f;
    public enum Axis
    {
        X,
        Y,
        Z
    }

    public Axis SelectedAxis;

    /// <summary>
    /// Accumulated Euler angles, so the rotor turns CurrentSpeed degrees per frame.
    /// </summary>
    private Vector3 CurRotation = Vector3.zero;
    public Rigidbody ParentHelicopter;
    public bool IsRunning = true;
    public float MaxSpeed = 200.0f;

    private void Awake()
    {
        CurrentSpeed = InitialSpeed;
    }

	void Update () {
        CurrentSpeed += (IsRunning ? Time.deltaTime * SpeedIncRate : -Time.deltaTime * SpeedIncRate);

        CurrentSpeed = Mathf.Clamp(CurrentSpeed, 0.0f, MaxSpeed);

        CurRotation += new Vector3((SelectedAxis == Axis.X)?CurrentSpeed:0.0f,
            (SelectedAxis == Axis.Y) ? CurrentSpeed : 0.0f,
            (SelectedAxis == Axis.Z) ? CurrentSpeed : 0.0f
            );
        transform.localRotation = Quaternion.Euler(CurRotation);

        if (ParentHelicopter != null)
        {
            switch (SelectedAxis)
            {
                case Axis.Y:
                    // Lift falls linearly with height. At y=100 with full speed, the factor is 0.5
                    // × 1 × 7000, giving 70 per frame at dt=0.02.
                    float ForceToUse = (1.0f - (transform.position.y / 200.0f)) * ((CurrentSpeed / MaxSpeed)) * 7000.0f * Time.deltaTime;
                    ParentHelicopter.AddForce(new Vector3(0.0f, ForceToUse, 0.0f), ForceMode.Acceleration);
                    break;
                case Axis.X:
                    // The push changes sign at y=80. At y=180 with full speed, the factor is
                    // (100/200) × 10 × 0.1 × 2600 = 1300, times dt.
                    ForceToUse = ((transform.position.y - 80.0f) / 200.0f) * 10.0f * ((CurrentSpeed / MaxSpeed/10.0f)) * 2600.0f * Time.deltaTime;
                    ParentHelicopter.AddForce(new Vector3(0.0f, 0.0f, ForceToUse), ForceMode.Acceleration);
                    break;
            }
        }
	}
}
