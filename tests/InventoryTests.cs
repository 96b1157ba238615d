/*
 * Checks the main menu's inventory example: the gear equipped at start, the labels of the
 * equipment and storage slots, carrying the rifle between them on the cursor, and a random equip.
 * UIItemSlot.cursorItem is static, so it is cleared before Begin and again at the end to keep it
 * out of other tests.
 */
using UnityEngine;
using Xunit;
using Slot = InvBaseItem.Slot;

/// <summary>Job 18: NGUI's inventory example on the main menu.</summary>
public class InventoryTests
{
    [Fact]
    public void ItemsAreEquippedOnStartSlotsShowThemClicksSwapThemAndARandomOneIsEquipped()
    {
        UIItemSlot.cursorItem = null;
        Play.Begin();
        // Start-up logs that ID 99 can't be resolved, yet the rifle and vest below are still
        // equipped.
        Assert.True(Play.Said("Can't resolve the item ID of 99"));
        GameObject Holder = Play.Find("EquipItems");
        // After start only InvEquipment is on the holder; EquipItems is not present.
        Assert.Null(Holder.GetComponent<EquipItems>());
        InvEquipment Gear = Holder.GetComponent<InvEquipment>();
        InvGameItem Rifle = Gear.GetItem(Slot.Weapon);
        Assert.Equal("Sniper Rifle", Rifle.name);
        Assert.Equal("Vest", Gear.GetItem(Slot.Body).name);
        Assert.Null(Gear.GetItem(Slot.Head));
        Assert.InRange(Rifle.itemLevel, Rifle.baseItem.minItemLevel, Rifle.baseItem.maxItemLevel);
        Assert.Equal("Sniper Rifle", Play.Label("EquipmentLabel"));
        Assert.Equal("", Play.Label("StorageLabel"));

        Play.Click("UIEquipmentSlot");
        // Clicking the equipment slot lifts the rifle onto the cursor. Clicking storage drops it
        // there, and clicking storage and then equipment carries it back.
        Assert.Same(Rifle, UIItemSlot.cursorItem);
        Assert.Null(Gear.GetItem(Slot.Weapon));
        Assert.Equal("", Play.Label("EquipmentLabel"));
        Play.Click("UIStorageSlot");
        Assert.Null(UIItemSlot.cursorItem);
        Assert.Equal("Sniper Rifle", Play.Label("StorageLabel"));
        Play.Click("UIStorageSlot");
        Play.Click("UIEquipmentSlot");
        Assert.Same(Rifle, Gear.GetItem(Slot.Weapon));
        Assert.Equal("Sniper Rifle", Play.Label("EquipmentLabel"));

        InvGameItem[] Before = { Gear.GetItem(Slot.Weapon), Gear.GetItem(Slot.Head), Gear.GetItem(Slot.Body) };
        Play.Click("EquipRandomItem");
        InvGameItem[] After = { Gear.GetItem(Slot.Weapon), Gear.GetItem(Slot.Head), Gear.GetItem(Slot.Body) };
        int Changed = 0;
        for (int i = 0; i < 3; i++)
        {
            if (Before[i] == After[i]) continue;
            Changed++;
            Assert.InRange(After[i].itemLevel, After[i].baseItem.minItemLevel, After[i].baseItem.maxItemLevel);
        }
        // Exactly one slot changes, and the new item's level lies within its base item's range.
        Assert.Equal(1, Changed);
        UIItemSlot.cursorItem = null;
    }
}
