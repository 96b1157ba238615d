using UnityEngine;

/// <summary>
/// Very simple communication between the item slot and the inventory system.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;

    protected override InvGameItem observedItem
    {
        // With no equipment linked, the slot shows as empty.
        get { return (equipment != null) ? equipment.GetItem(slot) : null; }
    }

    protected override InvGameItem Replace (InvGameItem item)
    { 
        // With no equipment linked, the offered item comes straight back, so the caller still
        // holds it.
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}
