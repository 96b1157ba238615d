using UnityEngine;

/// <summary>
/// Changes the movement sensitivity multiplier used by the game camera
/// </summary>
public class MovementSensitivtyHandler : MonoBehaviour
{

    /// <summary>
    /// Slider to get percentage from
    /// </summary>
    private UISlider SelfSlider;

    /// <summary>
    /// Default movement sensitivity value
    /// </summary>
    private float BaseSensitivity;

    /// <summary>
    /// Runs when the script is initialized
    /// </summary>
    void Awake()
    {
        SelfSlider = GetComponent<UISlider>();
        // The base is read once, so repeated slider moves scale the original value rather than the
        // last result.
        BaseSensitivity = GamemodeManager.Instance.MovementSensitivity;
    }

    /// <summary>
    /// Changes the sensitivity multiplier
    /// </summary>
    public void SensitivityChanged()
    {
        // The +0.1 keeps sensitivity above zero. A slider at 0 gives 0.1x the base, 0.5 gives 1.1x
        // and 1 gives 2.1x.
        GamemodeManager.Instance.MovementSensitivity = (BaseSensitivity * (SelfSlider.value*2 + 0.1f));
    }
}
