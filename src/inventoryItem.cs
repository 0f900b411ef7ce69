using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Links an inventory slot to a weapon type.
/// </summary>
public class inventoryItem : MonoBehaviour
{
    public Weapon.WeaponType weaponType;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
