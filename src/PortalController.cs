/*
 * Runs a portal as a state machine in Update. It idles, and when its timer expires with the player
 * in range, it spawns one enemy, plays a sound and stays in generate for generateTime before
 * idling again. Damage moves it to hit, after which it resumes its earlier state, or to dead,
 * which disables its collider and leaves the cycle doing nothing.
 */
using UnityEngine;

public class PortalController : MonoBehaviour, IDamage
{
    public float timeInState;

    public float idleTime;
    public float generateTime;

    public Transform spawnPoint;
    public GameObject enemy;

    public int health;

    public enum PortalStates
    {
        idle,
        generate,
        hit,
        dead
    }

    /// <summary>
    /// Precomputed hashes: currentStateId receives the state's integer value, and hitId identifies
    /// the hit clip.
    /// </summary>
    public int currentStateId = Animator.StringToHash("currentState");
    public int hitId = Animator.StringToHash("hit");
    public Animator _animator;

    public PortalStates _currentState;
    public PortalStates _previousState;

    public float distanceToAttack;
    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
        health = 100;
        timeInState = Time.time + idleTime;
        OnStateChange(PortalStates.idle);
    }

    private void Update()
    {
        SetAnimation();
        OnStateCycle();
    }

    #region STATES

    private void SetAnimation()
    {
        _animator.SetInteger(currentStateId, (int)_currentState);
    }

    /// <summary>
    /// Health 100 with damage 40 drops to 60 and enters hit; 0 or less enters dead. A hit while
    /// already in hit is ignored by OnStateChange but still lowers health.
    /// </summary>
    public void TakeDamage(int damage)
    {
        health = health - damage;

        if (health > 0)
            OnStateChange(PortalStates.hit);
        else
            OnStateChange(PortalStates.dead);
    }

    private void OnStateChange(PortalStates newState)
    {
        if (newState == _currentState)
            return;

        switch (newState)
        {
            case PortalStates.idle:
                timeInState = Time.time + idleTime;
                break;
            case PortalStates.generate:
                SoundManager.Instance.PlayOneShot(ResourcesController._Instance.telepoprt);
                timeInState = Time.time + generateTime;
                // The enemy's Awake runs during Instantiate, so its components are cached before
                // it is put into portal state, where it moves away from the player, and before its
                // blink coroutine is started by name.
                GameObject _enemy = GameObject.Instantiate(enemy, spawnPoint.position, new Quaternion());
                _enemy.GetComponent<MyEnemyController>().OnStateChange(MyEnemyController.CharacterStates.portal);
                _enemy.GetComponent<MyEnemyController>().StartCoroutine("blink");
                break;
            case PortalStates.hit:
               
                break;
            case PortalStates.dead:
                // With the collider off, no further hits reach the portal.
                GetComponent<BoxCollider2D>().enabled = false;
                SoundManager.Instance.PlayOneShot(ResourcesController._Instance.enemyDead);
                break;
            default:
                break;
        }

        // Kept so that leaving hit knows which state to resume.
        _previousState = _currentState;

        _currentState = newState;
    }

    private void OnStateCycle()
    {
        switch (_currentState)
        {
            case PortalStates.idle:


                // If the player is out of range when the timer expires, the timer is pushed back
                // by idleTime, so range is checked once per idleTime seconds rather than every
                // frame.
                if (Time.time >= timeInState)
                {
                    if (PlayerDistanceControll())
                        OnStateChange(PortalStates.generate);
                    else
                        timeInState = Time.time + idleTime;
                }

                break;
            case PortalStates.generate:

                if (Time.time >= timeInState)
                {
                    OnStateChange(PortalStates.idle);
                }

                break;
            case PortalStates.hit:

                // Waits until the hit clip on layer 0 has played through once before leaving hit.
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    if (_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == hitId)
                    {
                        switch (_previousState)
                        {
                            // Idle is re-entered through OnStateChange, so the idle timer
                            // restarts.
                            case PortalStates.idle:
                                OnStateChange(PortalStates.idle);
                                break;
                            case PortalStates.generate:
                                // Resumed, not entered again, so a hit spawns no extra enemy
                                // and keeps the generate timer.
                                _currentState = PortalStates.generate;
                                break;
                            default:
                                OnStateChange(PortalStates.idle);
                                break;
                        }

                    }
                }
                break;
            case PortalStates.dead:
                break;
            default:
                break;
        }
    }

  


    #endregion

    /// <summary>
    /// Stops both the Animator and this component's Update, freezing the portal's visuals and
    /// states.
    /// </summary>
    public void DisableScript()
    {
        _animator.enabled = false;
        this.enabled = false;
    }

    /// <summary>
    /// Unlike the enemy's check, there is no canAttack flag; range alone decides.
    /// </summary>
    public bool PlayerDistanceControll()
    {
        return (PlayerPosition.position - transform.position).sqrMagnitude <= distanceToAttack * distanceToAttack ? true : false;
    }

    public MonoBehaviour getGO()
    {
        return this;
    }

    public bool IsDead()
    {
        if (_currentState == PortalStates.dead)
            return true;
        else
        return false;
    }
}
