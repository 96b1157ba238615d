using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Resets object positions in a level
/// </summary>
public class MapObjectResetManager : MonoBehaviour
{
    /// <summary>
    /// List of all object-reset managers to use for resetting
    /// </summary>
    public List<ResetObjectPerLevel> ObjectsToReset = new List<ResetObjectPerLevel>();

    /// <summary>
    /// Resets the objects in the list
    /// </summary>
    public void ResetObjects()
    {
        foreach (ResetObjectPerLevel Object in ObjectsToReset)
        {
            // Null entries are skipped, so one missing reference does not stop the other objects
            // from resetting.
            if(Object!=null) Object.ResetObject();
        }
    }
}
