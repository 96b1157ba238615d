/*
 * Makes the object bob up and down around its starting position through its Rigidbody, while
 * keeping it turned toward the player about the vertical axis only.
 */
using UnityEngine;

public class AnimatedAlert : MonoBehaviour {
    public float MaxMovement = 3f;
    public float MovementSpeed = 2f;
    private Vector3 CurPosAdjustment = Vector3.zero;
    private Vector3 InitialPos;
    private float CurrentProgress;
    private bool IsMovingUp = false;

    // Use this for initialization
    void Awake() {
        InitialPos = transform.position;
    }

    // Update is called once per frame
    void FixedUpdate() {
        if(IsMovingUp) {
            // The target offset moves MovementSpeed units per second and reverses at ±MaxMovement,
            // so with 3 and 2 one full sweep takes 3 seconds.
            CurPosAdjustment.y += Time.deltaTime * MovementSpeed;
            if(CurPosAdjustment.y >= MaxMovement) {
                CurPosAdjustment.y = MaxMovement;
                IsMovingUp = false;
            }
        } else {
            CurPosAdjustment.y -= Time.deltaTime * MovementSpeed;
            if(CurPosAdjustment.y <= -MaxMovement) {
                CurPosAdjustment.y = -MaxMovement;
                IsMovingUp = true;
            }
        }

        // Moves only a Time.deltaTime fraction of the gap each step, so a 0.02 s step closes 2% of
        // it and the body trails the target smoothly.
        rigidbody.MovePosition(Vector3.Lerp(transform.position, InitialPos + CurPosAdjustment, Time.deltaTime));

        // Uses the player's x and z with its own height, so it yaws without tilting.
        transform.LookAt(new Vector3(PlayerManager.Instance.PlayerPosition.x, transform.position.y, PlayerManager.Instance.PlayerPosition.z));
    }
}
