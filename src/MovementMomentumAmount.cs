using UnityEngine;

/// <summary>
/// Changes the slider (momentum) amount of the main game camera
/// </summary>
public class MovementMomentumAmount : MonoBehaviour
{

    /// <summary>
    /// Slider to get momentum percentage from
    /// </summary>
    private UISlider SelfSlider;

    /// <summary>
    /// Default momentum amount of the game camera
    /// </summary>
    private float BaseMomentum;

    /// <summary>
    /// Runs when the script is initialized
    /// </summary>
    void Awake()
    {
        SelfSlider = GetComponent<UISlider>();
        // The base is read once here, so GameCameraManager.Instance must already exist, and later
        // slider changes scale the original value rather than compounding.
        BaseMomentum = GameCameraManager.Instance.MomentumAmount;
    }

    /// <summary>
    /// Changes the amount of momentum the game camera has
    /// </summary>
    public void MomentumChanged()
    {
        // A slider value of 0.5 restores the base, 0 removes momentum and 1 doubles it.
        GameCameraManager.Instance.MomentumAmount = BaseMomentum * (SelfSlider.value * 2);
    }
}
