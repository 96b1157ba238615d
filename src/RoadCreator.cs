/*
 * Component that also runs in edit mode, with a public method taking a Mesh.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RoadCreator : MonoBehaviour {


    public void UnwrapMesh(Mesh inMesh)
    {

    }

}
