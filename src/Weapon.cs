/*
 * Fires a weapon by spawning one bullet prefab per call. IsShooting blocks further shots until
 * delay seconds have passed. Fire lowers ClipAmmo by one and starts fire_coroutine. Reload hands
 * the wait to the player's WeaponHandler, which refills ClipAmmo from MaxAmmo.
 */
using System.Collections;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Transform bulletSpawn;
    public int ClipAmmo, MaxAmmo, Damage, bullets_in_queue = 1;
    public bool IsShooting;
    public float speed;
    public GameObject _bullet;

    public float delay;//animation length
    public float reload_delay;//время перезарядки
    public float delay_between_shots;//задержка между выстрелами

    public enum WeaponType
    {
        none,
        rifle
    }
    public WeaponType weaponType;
    public void Fire(bool facing_right)
    {
        IsShooting = true;
        ClipAmmo--;
        StartCoroutine("fire_coroutine", facing_right);
    }
    public void Reload()
    {
        WeaponHandler handler = SceneController.Instance._playerController.GetComponent<WeaponHandler>();
        // Running on the handler keeps the reload going if this weapon's object is deactivated,
        // which would stop a coroutine started here.
        handler.StartCoroutine(handler.Reload(reload_delay));
    }
    IEnumerator fire_coroutine(bool facing_right)
    {
        SceneController.Instance._playerController._charSoundManager.PlaySingle(ResourcesController._Instance.playerShooting);
        Vector3 pos = new Vector3(bulletSpawn.transform.position.x, bulletSpawn.transform.position.y, 0);
        // Facing left, the bullet is turned -180 degrees about z and given velocity (-speed, 0).
        Quaternion rot = facing_right ? Quaternion.Euler(0, 0, 0) : Quaternion.Euler(0f, 0f, -180f);
        GameObject obj = Instantiate(_bullet, pos, rot);
        // Set right after Instantiate, before the projectile's Start applies it as an impulse.
        obj.GetComponent<projectileController>().velocity = facing_right ? new Vector2(speed, 0) : new Vector2(-speed, 0);
        yield return new WaitForSeconds(delay);
        IsShooting = false;
    }
    IEnumerator fire_knife_coroutine(float delayKnife)
    {
        yield return new WaitForSeconds(delayKnife);
        IsShooting = false;
    }
}
