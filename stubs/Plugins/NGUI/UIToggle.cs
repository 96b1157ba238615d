// Stand-in for NGUI's UIToggle: an on/off checkbox with change callbacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A checkbox. Setting it to the other state runs the onChange callbacks in order.</summary>
public class UIToggle : MonoBehaviour
{
    /// <summary>What the scene wires to run on a change (NGUI's On Value Change list).</summary>
    public List<System.Action> onChange = new List<System.Action>();

    private bool Value;

    /// <summary>Whether it is checked; setting it is Set.</summary>
    public bool value
    {
        get { return Value; }
        set { Set(value); }
    }

    /// <summary>Checks or unchecks it; onChange runs only when the state changes.</summary>
    public void Set(bool State)
    {
        if (State == Value) return;
        Value = State;
        for (int i = 0; i < onChange.Count; i++) onChange[i]();
    }
}
