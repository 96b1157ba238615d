/*
 * Copies another rigidbody's rotation onto this one every physics step.
 */
using UnityEngine;

public class RealSkyCamFollow : MonoBehaviour
{
    public Rigidbody MainCamRotation;

    private void FixedUpdate ()
    {
        GetComponent<Rigidbody>().MoveRotation( MainCamRotation.rotation );
	}
}
