// Stand-in for NGUI's UIRoot: the top of the UI, scaling UI units to screen pixels.
using UnityEngine;

/// <summary>The UI's top object.</summary>
public class UIRoot : MonoBehaviour
{
    /// <summary>UI units per screen pixel (1: the UI is laid out at the screen's size).</summary>
    public float pixelSizeAdjustment = 1f;
}
