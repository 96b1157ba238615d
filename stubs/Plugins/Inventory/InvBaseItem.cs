// Stand-in for NGUI's inventory example: InvBaseItem (an item's kind) and InvGameItem (one item of that kind).
using UnityEngine;

/// <summary>A kind of item as a database lists it: id, name, the equipment slot it goes in, its level range.</summary>
[System.Serializable]
public class InvBaseItem
{
    /// <summary>Where on a character an item is worn.</summary>
    public enum Slot
    {
        None,
        Weapon,
        Shield,
        Head,
        Body,
        Hands,
        Feet,
    }

    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel;
    public int maxItemLevel;
}

/// <summary>One item: its kind (baseItem) with the quality and level it was made with.</summary>
[System.Serializable]
public class InvGameItem
{
    /// <summary>How well the item is made, worst first.</summary>
    public enum Quality
    {
        Broken,
        Poor,
        Worn,
        Common,
        Fine,
        Good,
        Superior,
        Excellent,
        Masterwork,
        Rare,
        Epic,
        Legendary,
    }

    public Quality quality;
    public int itemLevel;

    public InvBaseItem baseItem { get; private set; }

    public InvGameItem(int ID, InvBaseItem BaseItem)
    {
        baseItem = BaseItem;
    }

    /// <summary>The name of its kind.</summary>
    public string name
    {
        get { return baseItem != null ? baseItem.name : null; }
    }
}
