using UnityEngine;
using System.Collections.Generic;

/*
    This class makes it possible to group specific advertising slots.
*/

[System.Serializable]
public class IAS_Grouping 
{
    /// <summary>
    /// Screen that these slot IDs belong to.
    /// </summary>
    public int ScreenID { get; set; }
    /// <summary>
    /// Starts empty, so SlotIDs is not null until null is assigned.
    /// </summary>
    List<string> _SlotIDs = new List<string>();

    public List<string> SlotIDs
    {
        get
        {
            return _SlotIDs;
        }
        set
        {
            _SlotIDs          = value;
        }
    }
}
