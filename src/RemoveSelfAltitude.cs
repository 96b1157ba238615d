/*
 * Each frame, destroys RootParent once this object is 2000 or more units from the player; it waits
 * while the player position is still exactly the origin.
 */
using UnityEngine;

public class RemoveSelfAltitude : MonoBehaviour
{
    public GameObject RootParent;

    private void Update ()
    {
        if ( PlayerManager.Instance.PlayerPosition == Vector3.zero )
        {
            return;
        }
        if ( Vector3.Distance( transform.position, PlayerManager.Instance.PlayerPosition ) >= 2000f )
        {
            Destroy( RootParent );
        }
	}
}
