/*
 * On click, recentres the slider at 0.5 and forces it to refresh.
 */
using UnityEngine;

public class ResetSliderValue : MonoBehaviour
{
    public UISlider TargetSlider;

    private void OnClick ()
    {
        TargetSlider.value = 0.5f;
        TargetSlider.ForceUpdate();
    }
}
