using UnityEngine;

public class RagdollForce : MonoBehaviour {
    public Vector3 startingVelocity = Vector3.zero;

    // Use this for initialization
    void Start() {

        // Every child rigidbody gets the same velocity, so the whole ragdoll sets off as one body.
        Rigidbody[] rigidbodyComponents = gameObject.GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody rb in rigidbodyComponents) {
            rb.velocity = startingVelocity;
        }

    }

    // Update is called once per frame
    void Update() {

    }
}
