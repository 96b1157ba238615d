// Stand-in for NGUI's inventory example: UIItemSlot, a slot on screen that shows an item and swaps it on a click.
using UnityEngine;

/// <summary>
/// A slot showing one item (observedItem) by name on its label. A click swaps the item held on the cursor
/// (cursorItem, one for all slots) with the slot's: the slot takes the held item and the cursor takes the old one.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
    /// <summary>The item held on the cursor, picked up from a slot; null when the cursor is empty.</summary>
    public static InvGameItem cursorItem;

    /// <summary>Shows the observed item's name (empty when the slot is empty).</summary>
    public UILabel label;

    /// <summary>The item the slot shows.</summary>
    protected abstract InvGameItem observedItem { get; }

    /// <summary>Puts Item in the slot and gives back the one it replaced (or Item itself when it is not taken).</summary>
    protected abstract InvGameItem Replace(InvGameItem Item);

    protected void OnClick()
    {
        cursorItem = Replace(cursorItem);
        UpdateLabel();
    }

    protected void Update()
    {
        UpdateLabel();
    }

    private void UpdateLabel()
    {
        if (label == null) return;
        InvGameItem Item = observedItem;
        label.text = Item != null ? Item.name : string.Empty;
    }
}
