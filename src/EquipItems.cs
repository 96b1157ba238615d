using UnityEngine;

/// <summary>
/// Equips the specified items on start for examples of how it's done.
/// If you don't want generation of permanent items that you would otherwise have to save,
/// consider simply attaching this script to whatever enemy that you wish to give some items to.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    void Start ()
    {
        // With no IDs nothing is equipped, but the component is still destroyed afterwards. Only
        // this component is removed, not the GameObject.
        if (itemIDs != null && itemIDs.Length > 0 )
        {
            var equipment = GetComponent<InvEquipment>();
            if ( equipment == null )
            {
                // InvEquipment is added when absent, so this works on any object.
                equipment = gameObject.AddComponent<InvEquipment>();
            }

            // Random.Range with ints excludes the upper bound, so quality is drawn from 0 to 11.
            int maxQualityNum = 12;

            // Can't use foreach because it causes iOS crashes
            for ( int i = 0, imax = itemIDs.Length; i < imax; ++i )
            {
                int id32 = itemIDs[i];
                InvBaseItem itemData = InvDatabase.FindByID(id32);

                // Unknown IDs are logged and skipped, and the remaining IDs are still equipped.
                if ( itemData != null )
                {
                    InvGameItem item = new InvGameItem( id32, itemData );
                    item.quality = (InvGameItem.Quality)Random.Range(0, maxQualityNum);
                    item.itemLevel = NGUITools.RandomRange(itemData.minItemLevel, itemData.maxItemLevel);

                    equipment.Equip(item);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + id32 );
            }
        }

        // No longer needed
        Destroy(this);
    }
}
