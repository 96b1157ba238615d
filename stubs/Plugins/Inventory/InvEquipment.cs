// Stand-in for NGUI's inventory example: InvEquipment, the items a character wears, one per slot.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A character's equipment: at most one item in each slot.</summary>
public class InvEquipment : MonoBehaviour
{
    private Dictionary<InvBaseItem.Slot, InvGameItem> Items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    /// <summary>Puts Item in its own slot; gives back what was there.</summary>
    public InvGameItem Equip(InvGameItem Item)
    {
        return Replace(Item.baseItem.slot, Item);
    }

    /// <summary>Puts Item (null: nothing) in Slot and gives back what was there.</summary>
    public InvGameItem Replace(InvBaseItem.Slot Slot, InvGameItem Item)
    {
        InvGameItem Old = GetItem(Slot);
        Items[Slot] = Item;
        return Old;
    }

    /// <summary>The item in Slot; null when it is empty.</summary>
    public InvGameItem GetItem(InvBaseItem.Slot Slot)
    {
        InvGameItem Item;
        return Items.TryGetValue(Slot, out Item) ? Item : null;
    }
}
