/*
 * Moves the object on the world X–Z plane with the arrow keys at Speed units per second, without
 * physics.
 */
using UnityEngine;

public class SimpleController : MonoBehaviour {
    public float Speed = 3;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Keys add up: opposite keys cancel, and two perpendicular ones move at √2 × Speed, about
        // 4.24 at the default 3.
        if (Input.GetKey(KeyCode.UpArrow)) {
            transform.position += new Vector3(0, 0, 1) * Speed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.DownArrow)) {
            transform.position += new Vector3(0, 0, -1) * Speed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.LeftArrow)) {
            transform.position += new Vector3(-1, 0, 0) * Speed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.RightArrow)) {
            transform.position += new Vector3(1, 0, 0) * Speed * Time.deltaTime;
        }
    }
}
