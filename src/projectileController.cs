/*
 * Moves a projectile with a single impulse and resolves what it hits depending on who fired it.
 * Start schedules HitEffect after time_destroy and applies velocity as an impulse. A player shot
 * damages the first matching target type it hits. An enemy shot damages the player, or destroys
 * itself on anything else in layerAttack, and then ignores further collisions through IsTaken.
 * HitEffect fires the "impact" animation trigger.
 */
using UnityEngine;

public class projectileController : MonoBehaviour
{

    public enum shooter
    {
        enemy,
        player
    }
    public shooter currentShooter = shooter.player;

    Animator _anim;
    public Rigidbody2D _rigid;
    public Vector2 velocity;
    public float damage;
    public SpriteRenderer _renderer;
    public LayerMask layerAttack;
    public bool IsTaken;
    public float time_destroy;
    private int impactID = Animator.StringToHash("impact");
    // Start is called before the first frame update
    void Start()
    {
        _anim = GetComponent<Animator>();
        // Ends the shot on a timer even if it hits nothing.
        Invoke("HitEffect", time_destroy);
        ThrowProjectile();
    }
    public void ThrowProjectile()
    {
        // velocity must be set before Start runs, as Weapon does right after Instantiate.
        _rigid.AddForce(velocity, ForceMode2D.Impulse);
    }

    void DestroyMe()
    {
        // Destroy takes effect at the end of the frame, so the sound below still plays.
        Destroy(gameObject);
        if (currentShooter == shooter.player)
        {
            SoundManager.Instance.PlayOneShot(ResourcesController._Instance.bullet_impact_player);
        }
        else
        {
            SoundManager.Instance.PlayOneShot(ResourcesController._Instance.bullet_impact_enemy);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (IsTaken)
            return;
        switch (currentShooter)
        {
            case shooter.player:
                // Layer 8 gives mask bit 256, and the test passes only when that bit is set in
                // layerAttack.
                if ((layerAttack.value & (1 << col.gameObject.layer)) != (1 << col.gameObject.layer))
                {
                    return;
                }
                // Checked in this order, so an object with several of these components is damaged
                // only through the first. Explosives take 1 damage; the others take 35.
                if (col.collider.GetComponent<ExplosivesController>())
                {
                    col.collider.GetComponent<ExplosivesController>().TakeDamage(1);
                    HitEffect();
                    return;
                }
                if (col.collider.GetComponent<MyEnemyController>())
                {
                    col.collider.GetComponent<MyEnemyController>().TakeDamage(35);
                    HitEffect();
                    return;
                }
                if (col.collider.GetComponent<TurrelController>())
                {
                    col.collider.GetComponent<TurrelController>().TakeDamage(35);
                    HitEffect();
                    return;
                }
                if (col.collider.GetComponent<PortalController>())
                {
                    col.collider.GetComponent<PortalController>().TakeDamage(35);
                    HitEffect();
                    return;
                }
                // A layer-matching object of none of these types is ignored, and IsTaken stays
                // false, so later collisions are tested again.
                break;
            case shooter.enemy:
                if ((layerAttack.value & (1 << col.gameObject.layer)) != (1 << col.gameObject.layer))
                {
                    return;
                }
                if (col.collider.GetComponent<MyPlayerController>())
                {
                    SceneController.Instance._playerController.TakeDamage(ResourcesController._Instance.EnemyDamage);
                    HitEffect();
                }
                else
                    DestroyMe();
                // Set for both outcomes, so an enemy shot acts on one collision at most.
                IsTaken = true;
                break;
            default:
                break;
        }
    }

    public void HitEffect()
    {
        velocity = Vector2.zero;
        _anim.SetTrigger(impactID);
    }

}
