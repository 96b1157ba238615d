// Stand-in for NGUI's UITweener, TweenColor and TweenAlpha: a factor that runs between 0 and 1 over a duration.
using UnityEngine;

/// <summary>
/// An animation's progress. PlayForward runs tweenFactor up to 1, PlayReverse down to 0, each over duration seconds of
/// real time (it keeps going while the game is paused).
/// </summary>
public class UITweener : MonoBehaviour
{
    /// <summary>Seconds for a whole run from 0 to 1.</summary>
    public float duration = 1f;

    /// <summary>Where the animation is, 0 (start) to 1 (end).</summary>
    public float tweenFactor { get; private set; }

    private float Target;

    public void PlayForward()
    {
        Target = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        Target = 0f;
        enabled = true;
    }

    protected void Update()
    {
        float Step = duration > 0f ? RealTime.deltaTime / duration : 1f;
        tweenFactor = Target > tweenFactor ? Mathf.Min(Target, tweenFactor + Step) : Mathf.Max(Target, tweenFactor - Step);
    }
}

/// <summary>A tween of a widget's colour (the scripts only hold references to it).</summary>
public class TweenColor : UITweener
{
}

/// <summary>A tween of a widget's alpha (the scripts only hold references to it).</summary>
public class TweenAlpha : UITweener
{
}
