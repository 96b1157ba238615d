using UnityEngine;

/// <summary>
/// Very simple communication between the item slot and the inventory system.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
    public UIItemStorage storage;
    public int slot;

    protected override InvGameItem observedItem
    {
        // With no storage linked, the slot shows as empty.
        get { return (storage != null) ? storage.GetItem(slot) : null; }
    }

    protected override InvGameItem Replace (InvGameItem item)
    { 
        // With no storage linked, the offered item comes straight back, so the caller still holds
        // it.
        return (storage != null) ? storage.Replace(slot, item) : item;
    }
}
