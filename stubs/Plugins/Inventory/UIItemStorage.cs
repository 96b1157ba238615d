// Stand-in for NGUI's inventory example: UIItemStorage, numbered places holding items (a bag).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A bag of numbered places, each empty or holding one item.</summary>
public class UIItemStorage : MonoBehaviour
{
    private List<InvGameItem> Items = new List<InvGameItem>();

    /// <summary>The item in place Index; null when it is empty.</summary>
    public InvGameItem GetItem(int Index)
    {
        return Index < Items.Count ? Items[Index] : null;
    }

    /// <summary>Puts Item (null: nothing) in place Index and gives back what was there.</summary>
    public InvGameItem Replace(int Index, InvGameItem Item)
    {
        while (Items.Count <= Index) Items.Add(null);
        InvGameItem Old = Items[Index];
        Items[Index] = Item;
        return Old;
    }
}
