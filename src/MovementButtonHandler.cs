using UnityEngine;

/// <summary>
/// Handles movement through button inputs (rather than through the on-screen joystick)
/// </summary>
public class MovementButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Buttons to move the player
    /// </summary>
    public enum Buttons { FWD, BWD, LFT, RGT }

    /// <summary>
    /// Which UI button is this script attached to
    /// </summary>
    public Buttons SelectedButton;

    /// <summary>
    /// The sprite on the gameobject to modify when pressed/not pressed
    /// </summary>
    private UISprite SelfSprite;

    /// <summary>
    /// The color to tint the button when pressed
    /// </summary>
    private Color TouchColor = new Color(1, 1, 0.39f);

    /// <summary>
    /// Runs when the script is initialized
    /// </summary>
    void Awake()
    {
        SelfSprite = GetComponent<UISprite>();
    }

    /// <summary>
    /// Runs when the gameobject is enabled
    /// </summary>
    void OnEnable()
    {
        // Each enable starts the button released, clearing the tint and any walk flag left set if
        // the object was disabled mid-press.
        ButtonSelected(false);
    }

    /// <summary>
    /// Runs when the button is pressed/unpressed
    /// </summary>
    /// <param name="IsDown">Whether or not the button is pressed</param>
    private void ButtonSelected(bool IsDown)
    {
        // The tint and the walk flag are set together, so the look always matches the movement
        // state.
        SelfSprite.color = IsDown ? TouchColor : Color.white; //Change tint of button sprite

        switch (SelectedButton)
        {
            case Buttons.FWD:
                PlayerMovementController.Instance.SetWalkFWD(IsDown);
                break;
            case Buttons.BWD:
                PlayerMovementController.Instance.SetWalkBWD(IsDown);
                break;
            case Buttons.LFT:
                PlayerMovementController.Instance.SetWalkLFT(IsDown);
                break;
            case Buttons.RGT:
                PlayerMovementController.Instance.SetWalkRGT(IsDown);
                break;
        }
    }

    /// <summary>
    /// Runs when button is touched
    /// </summary>
    /// <param name="IsDown">Whether the button is pressed or released</param>
    void OnPress(bool IsDown)
    {
        // NGUI sends true on touch and false on release.
        ButtonSelected(IsDown);
    }

    /// <summary>
    /// Runs when a finger is over the button
    /// </summary>
    /// <param name="Source">The finger GameObject</param>
    void OnDragOver(GameObject Source)
    {
        // Only drags that began on a sibling under the same parent turn this button on, so a
        // finger can slide between movement buttons. Drags from other widgets are ignored.
        if (Source.transform.parent == gameObject.transform.parent) ButtonSelected(true);
    }

    /// <summary>
    /// Runs when a finger is no longer over the button
    /// </summary>
    /// <param name="Source">The finger GameObject</param>
    void OnDragOut(GameObject Source)
    {
        if (Source.transform.parent == gameObject.transform.parent) ButtonSelected(false);
    }

    /// <summary>
    /// Runs on finger release
    /// </summary>
    void OnDragEnd()
    {
        // Release always clears, whichever button the drag started on.
        ButtonSelected(false);
    }
}
