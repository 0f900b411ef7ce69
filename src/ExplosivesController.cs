/*
 * Makes a destructible object whose health counts down from health_init with each hit. At zero it
 * turns off its collider and deals 100 damage to every live IDamage within radius on damageLayer.
 * Health is mirrored into the Animator's "health" integer, and a hit that leaves health above zero
 * fires the "hit" trigger.
 */
using UnityEngine;

public class ExplosivesController : MonoBehaviour, IDamage
{

    public int health;
    public int health_init;
    public LayerMask damageLayer;

    private int healthId = Animator.StringToHash("health");
    private int hitId = Animator.StringToHash("hit");
    private Animator _anim;

    public float radius;

    //MonoBehaviour
    void Start()
    {
        health = health_init;
        _anim = GetComponent<Animator>();

        _anim.SetInteger(healthId, health);
    }
    public void TakeDamage(int i)
    {
        // Clamped to 0..health_init. A hit of 35 on health 1 gives 0, and negative damage cannot
        // raise health past health_init.
        health = Mathf.Clamp(health - i, 0, health_init);
        _anim.SetInteger(healthId, health);
        if (health > 0)
            OnHit();
        else
        {
            SoundManager.Instance.PlayOneShot(ResourcesController._Instance.enemyDead);
            // dead is set and the collider disabled before the blast, so the overlap query does
            // not hit this object again. Another explosive in range explodes in turn.
            GetComponent<Collider2D>().enabled = false;
            dead = true;
            ExplosionDamage(transform.position, radius);
        }
    }
    void OnHit()
    {
        _anim.SetTrigger(hitId);
    }
    public void DestroyMe()
    {
        Destroy(gameObject);
    }
    void ExplosionDamage(Vector2 center, float radius)
    {
        Collider2D[] hitObj = Physics2D.OverlapCircleAll(center, radius, (int)damageLayer);
        for (int i = 0; i < hitObj.Length; i++)
        {

            if (hitObj[i].GetComponent<IDamage>() != null)
                if(!hitObj[i].GetComponent<IDamage>().IsDead())
                    hitObj[i].GetComponent<IDamage>().TakeDamage(100);
        }
    }
    public bool dead;
    public bool IsDead()
    {
        return dead;
    }

    public MonoBehaviour getGO()
    {
        return this;
    }
}
