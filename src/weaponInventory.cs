/*
 * Lets the player pick a weapon from rifle and pistol lists and shows the choice in an inventory
 * panel. Each setter stores the old choice in previousWeapon and takes the weapon at the given
 * index. It then passes that weapon to the player's WeaponHandler.SetWeapon and refreshes the item
 * sprites. openInventory toggles inventoryIsOpened, refreshes the sprites, and shows or hides
 * inventoryCanvas to match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class weaponInventory : MonoBehaviour
{
    public List<Weapon> weaponListRifle = new List<Weapon>();
    public List<Weapon> weaponListPistol = new List<Weapon>();
    public List<inventoryItem> items = new List<inventoryItem>();
    public Weapon choosenWeapon;
    public Weapon previousWeapon;
    public Canvas inventoryCanvas;
    public bool inventoryIsOpened;
    public Sprite choosenItem;
    public Sprite unchoosenItem;
    // Start is called before the first frame update
    public void Start()
    {

    }
    public void SetWeaponRifle(int wpnType)
    {
        previousWeapon = choosenWeapon;
        // An index outside weaponListRifle throws ArgumentOutOfRangeException.
        choosenWeapon = weaponListRifle[wpnType];
        SceneController.Instance._playerController.GetComponent<WeaponHandler>().SetWeapon(choosenWeapon);
        CheckCurrentWeapon();
    }
    public void SetWeaponPistol(int wpnType)
    {
        previousWeapon = choosenWeapon;
        choosenWeapon = weaponListPistol[wpnType];
        SceneController.Instance._playerController.GetComponent<WeaponHandler>().SetWeapon(choosenWeapon);
        CheckCurrentWeapon();
    }

    /// <summary>
    /// Marks the item of the chosen weapon's type; choosenWeapon must be set before the first call.
    /// </summary>
    public void CheckCurrentWeapon()
    {
        foreach (inventoryItem item in items)
        {
            // Every item whose weaponType matches gets choosenItem, so items that share a type are
            // highlighted together.
            item.GetComponent<Image>().sprite = (item.weaponType == choosenWeapon.weaponType) ? choosenItem : unchoosenItem;
        }
    }

    public void openInventory()
    {
        inventoryIsOpened = !inventoryIsOpened;
        CheckCurrentWeapon();
        if (inventoryIsOpened)
        {
            inventoryCanvas.enabled = true;
        }
        else
            inventoryCanvas.enabled = false;
    }
}
