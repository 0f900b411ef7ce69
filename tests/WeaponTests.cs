/*
 * Drives the inventory in level scene 1: opening it, choosing the pistol and the rifle from the
 * player's WeaponHandler list (rifle at index 0, pistol at 1), and closing it by calling
 * openInventory again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : GameTest
{
    [Fact]
    public void InventoryOpensChoosesAWeaponAndCloses()
    {
        Load("1");
        var inventory = Scenes.inventory;
        var handler = Scenes.player.GetComponent<WeaponHandler>();
        Weapon rifle = handler.weaponList[0], pistol = handler.weaponList[1];

        // Opening shows the canvas with slot 0 highlighted by choosenItem.
        inventory.openInventory();
        Assert.True(inventory.inventoryCanvas.enabled);
        Assert.Same(inventory.choosenItem, inventory.items[0].GetComponent<Image>().sprite);

        // Choosing the pistol swaps which weapon object is active, records the rifle as
        // previousWeapon and moves the highlight from slot 0 to slot 1.
        inventory.SetWeaponPistol(0);
        Assert.Same(pistol, handler.currentWeapon);
        Assert.Same(pistol, inventory.choosenWeapon);
        Assert.Same(rifle, inventory.previousWeapon);
        Assert.True(pistol.gameObject.activeSelf);
        Assert.False(rifle.gameObject.activeSelf);
        Assert.Same(inventory.unchoosenItem, inventory.items[0].GetComponent<Image>().sprite);
        Assert.Same(inventory.choosenItem, inventory.items[1].GetComponent<Image>().sprite);

        inventory.SetWeaponRifle(0);
        Assert.Same(rifle, handler.currentWeapon);
        // A second openInventory acts as a toggle and hides the canvas.
        inventory.openInventory();
        Assert.False(inventory.inventoryCanvas.enabled);
    }
}
