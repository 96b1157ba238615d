// Stand-in for NGUI's NGUITools (AddChild, RandomRange) and RealTime (unscaled frame time).
using UnityEngine;

/// <summary>NGUI's helpers.</summary>
public static class NGUITools
{
    /// <summary>
    /// A copy of Prefab made a child of Parent, keeping the prefab's local position, rotation and scale, on Parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject Parent, GameObject Prefab)
    {
        GameObject Child = (GameObject)Object.Instantiate(Prefab);
        Child.transform.parent = Parent.transform;
        Child.transform.localPosition = Prefab.transform.localPosition;
        Child.transform.localRotation = Prefab.transform.localRotation;
        Child.transform.localScale = Prefab.transform.localScale;
        Child.layer = Parent.layer;
        return Child;
    }

    /// <summary>A whole number from Min to Max, both included.</summary>
    public static int RandomRange(int Min, int Max)
    {
        return Random.Range(Min, Max + 1);
    }
}

/// <summary>Real time for the UI: it goes on while Time.timeScale is 0.</summary>
public static class RealTime
{
    /// <summary>This frame's real seconds, not scaled.</summary>
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
