// Stand-in for NGUI's UISlider and UIScrollBar and their shared base: a 0..1 value with change callbacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A value from 0 to 1. Each change of the value, and each ForceUpdate, runs the onChange callbacks in order.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    /// <summary>What the scene wires to run on a change (NGUI's On Value Change list).</summary>
    public List<System.Action> onChange = new List<System.Action>();

    private float Value;

    /// <summary>The value, clamped to 0..1; setting a different one runs onChange.</summary>
    public float value
    {
        get { return Value; }
        set
        {
            float NewValue = Mathf.Clamp01(value);
            if (NewValue == Value) return;
            Value = NewValue;
            ForceUpdate();
        }
    }

    /// <summary>Runs onChange for the current value, changed or not.</summary>
    public void ForceUpdate()
    {
        for (int i = 0; i < onChange.Count; i++) onChange[i]();
    }
}

/// <summary>A slider: a thumb dragged along a bar.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>A scroll bar: the position of a scrolled view.</summary>
public class UIScrollBar : UIProgressBar
{
}
