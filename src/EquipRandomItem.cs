using UnityEngine;

/// <summary>
/// Equips a random item from all the possible items in the items.csv table.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick ()
    {
        // A click with no equipment linked does nothing.
        if ( equipment == null )
        {
            return;
        }
        // Fastest way to check if there are any items to draw from
        var list = InvDatabase.list[0].items;
        // Only the first database is drawn from. If it has no items, the click is ignored.
        if ( list.Count == 0 ) return;

        int maxQualityNum = 12;

        // item id == the index of the item in the item database list.
        int randomIndex = Random.Range(0, list.Count);
        var itemData = list[randomIndex];
        InvGameItem item = new InvGameItem( randomIndex, itemData );
        // The int overload of Random.Range excludes 12, giving quality 0 to 11.
        item.quality = (InvGameItem.Quality)Random.Range(0, maxQualityNum);
        item.itemLevel = NGUITools.RandomRange(itemData.minItemLevel, itemData.maxItemLevel);

        // Equip the random item
        equipment.Equip(item);
    }
}
