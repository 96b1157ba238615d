// Stand-in for NGUI's inventory example: InvDatabase, a list of item kinds; every enabled one is in InvDatabase.list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A database of item kinds. While enabled it is one of list, the loaded databases.</summary>
public class InvDatabase : MonoBehaviour
{
    private static List<InvDatabase> Loaded = new List<InvDatabase>();

    /// <summary>The loaded databases, in the order they were enabled (destroyed ones left out).</summary>
    public static List<InvDatabase> list
    {
        get
        {
            Loaded.RemoveAll(Database => Database == null);
            return Loaded;
        }
    }

    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable()
    {
        if (!Loaded.Contains(this)) Loaded.Add(this);
    }

    void OnDisable()
    {
        Loaded.Remove(this);
    }

    /// <summary>The first item kind with that id in the loaded databases; null when none has it.</summary>
    public static InvBaseItem FindByID(int ID)
    {
        foreach (InvDatabase Database in list)
        {
            foreach (InvBaseItem Item in Database.items)
            {
                if (Item != null && Item.id == ID) return Item;
            }
        }
        return null;
    }
}
