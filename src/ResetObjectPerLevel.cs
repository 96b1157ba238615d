/*
 * Records the starting position and rotation on Awake; ResetObject restores them and stops the
 * attached rigidbody's linear and angular motion.
 */
using UnityEngine;

public class ResetObjectPerLevel : MonoBehaviour {

    private Vector3 StoredPosition;
    private Quaternion StoredRotation;

    private void Awake()
    {
        StoredPosition = transform.position;
        StoredRotation = transform.rotation;
    }

    public void ResetObject()
    {
        transform.position = StoredPosition;
        transform.rotation = StoredRotation;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
    }
}
