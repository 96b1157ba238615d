/*
 * Component that receives trigger-enter events from colliders; its handler's body is empty.
 */
using UnityEngine;

public class RoadTrig : MonoBehaviour {

    void OnTriggerEnter(Collider inObj)
    {
    }

}
