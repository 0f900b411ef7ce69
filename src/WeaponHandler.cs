/*
 * Manages the player's active Weapon: firing it, cycling or setting it, and reloading. A weapon
 * change sets isChangingWeapon for changingWeaponDelay seconds. It deactivates the old weapon
 * object, activates the new one and writes the new WeaponType as an integer to the Animator.
 * Reload runs here so it does not depend on a weapon object being active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponHandler : MonoBehaviour
{
    public int weaponTypeID = Animator.StringToHash("weaponType");

    public bool isReloading;
    public bool isChangingWeapon;

    public float changingWeaponDelay;

    public GameObject weapon_hand;
    public Weapon currentWeapon;
    public Animator _anim;
    public CharacterSoundManager _charSound;
    public Weapon knife;
    public Weapon previousWeapon;

    public List<Weapon> weaponList = new List<Weapon>();

    // Start is called before the first frame update
    void Start()
    {
        _anim = GetComponent<Animator>();
        _charSound = GetComponent<CharacterSoundManager>();
    }

    public IEnumerator startWeaponChanging()
    {
        yield return new WaitForSeconds(changingWeaponDelay);
        isChangingWeapon = false;

    }

    public void FireCurrentWeapon(bool facing_right)
    {
        // A weapon still inside its shot delay ignores the request.
        if (!currentWeapon.IsShooting)
        {
            fire_one_shot(facing_right);
        }
    }
    IEnumerator _queue(bool facing_right)
    {
        // Fires up to bullets_in_queue shots, one every delay_between_shots, and skips any that
        // arrive while the weapon is still shooting.
        for (int i = 0; i < currentWeapon.bullets_in_queue; i++)
        {
            yield return new WaitForSeconds(currentWeapon.delay_between_shots);
            if (!currentWeapon.IsShooting)
            {
                currentWeapon.Fire(facing_right);
            }
        }
    }
    void fire_one_shot(bool facing_right)
    {
        if (!currentWeapon.IsShooting)
        {
            currentWeapon.Fire(facing_right);
        }
    }

    public void SaveWeaponSettings()
    {
    }

    public void ChangeWeapon()
    {
        StartCoroutine("startWeaponChanging");
        isChangingWeapon = true;
        if (currentWeapon)
        {
            // A currentWeapon outside weaponList gives IndexOf -1, so the next pick is index 0.
            int index = weaponList.IndexOf(currentWeapon);
            // With three weapons and the current one at index 2, (2 + 1) % 3 gives 0, wrapping to
            // the first. An empty weaponList makes this modulo throw.
            int last = (index + 1) % weaponList.Count;
            // This local hides the previousWeapon field, which stays unchanged.
            Weapon previousWeapon = currentWeapon;
            UnEquipWepon(previousWeapon);
            currentWeapon = weaponList[last];
            EquipWepon(currentWeapon);
        }
        else
        {
            currentWeapon = weaponList[0];
            EquipWepon(currentWeapon);
        }
        SaveWeaponSettings();
    }

    public void SetWeapon(Weapon wpn)
    {
        StartCoroutine("startWeaponChanging");
        isChangingWeapon = true;
        // Requires a current weapon. Unlike ChangeWeapon, it only deactivates the old object and
        // lets EquipWepon set the Animator value.
        currentWeapon.gameObject.SetActive(false);
        currentWeapon = wpn;
        EquipWepon(currentWeapon);
    }

    public void EquipWepon(Weapon weapon)
    {
        // Reads currentWeapon rather than the argument, so callers must assign currentWeapon
        // first.
        _anim.SetInteger(weaponTypeID, (int)currentWeapon.weaponType);
        weapon.gameObject.SetActive(true);
    }
    public void UnEquipWepon(Weapon weapon)
    {
        // 0 matches WeaponType.none.
        _anim.SetInteger(weaponTypeID, 0);
        weapon.gameObject.SetActive(false);
    }
    public IEnumerator Reload(float delay)
    {
        isReloading = true;
        yield return new WaitForSeconds(delay);
        // Refills whichever weapon is current when the wait ends.
        currentWeapon.ClipAmmo = currentWeapon.MaxAmmo;
        isReloading = false;
    }
    public void AddWeapon()
    {

    }
    public void DropWeapon()
    {

    }
}
