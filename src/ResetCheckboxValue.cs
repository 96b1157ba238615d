/*
 * On click, sets the target toggle back to its configured default.
 */
using UnityEngine;

public class ResetCheckboxValue : MonoBehaviour
{
    public UIToggle TargetToggle;
    public bool DefaultValue;

    private void OnClick ()
    {
        TargetToggle.Set(DefaultValue);
    }
}
