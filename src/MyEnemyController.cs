/*
 * Drives a 2D enemy as a state machine stepped from FixedUpdate. Each step sends the current state
 * to the Animator. OnStateCycle then picks the next state from timers, player distance and
 * animation progress, and the chosen velocity is written to the Rigidbody2D. OnStateChange carries
 * out transitions and sets each state's velocity and timer on entry. Patrol bounds are laid out on
 * the first ground contact, shots are fired from an attack coroutine, and tuning values are read
 * from ResourcesController._Instance.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class MyEnemyController : MonoBehaviour, IDamage
{

    /// <summary>
    /// True while an attack coroutine pass is waiting out its cooldown; the attack entry checks it
    /// before starting another coroutine.
    /// </summary>
    public bool IsAttacking;
    /// <summary>
    /// PlayerDistanceControll reports the player in range only when this is true, so false keeps
    /// the enemy out of attack entirely.
    /// </summary>
    public bool canAttack;

    /// <summary>
    /// Compared as a square against the squared player distance; a value of 3 means within 3 units.
    /// </summary>
    public  float distanceToAttack;
    public LayerMask leyerMask;

    /// <summary>
    /// Set on the first Ground collision, so the patrol points are laid out once, from where the
    /// enemy landed.
    /// </summary>
    public bool initPatrol;
    public float item;

    #region private variables
    /// <summary>
    /// While true, OnStateCycle does nothing, and idle and patrol entries skip their setup.
    /// </summary>
    public bool dead;






    /// <summary>
    /// Picks the patrol axis and whether OnMovement keeps the body's own vertical velocity.
    /// </summary>
    public bool vertical_movement;
    /// <summary>
    /// In idle this holds the Time.time at which idle ends; the patrol entry stores the entry time.
    /// </summary>
    public float TimeInState;
    public float PatrolTime;
    public float IdleTime;

    public float offset;

    
    #endregion

    public float health;
    public float Health
    {
        get{ return health;}
        set
        {
            health = value;
        }
    }


    #region MyRegion
    public Transform _transform;
    public Animator _animator;
    public Rigidbody2D _rigidbody;
    public Collider2D _collider;
    public SpriteRenderer[] _renderer;
    #endregion

    #region AnimatorStates
    /// <summary>
    /// The numeric values are what SetAnimation writes to the Animator's currentState integer, so
    /// renumbering them changes what the Animator receives.
    /// </summary>
    public enum CharacterStates
    {
        idle =0,
        patrol = 1,
        hit = 2,
        death = 3,
        attack = 4,
        portal = 5
    }
    /// <summary>
    /// On death this is passed to GetScoreFromEnemey to pick the score awarded.
    /// </summary>
    public enum EnemyType
    {
        mild=0
    }

    public EnemyType enemyType;

    public CharacterStates _currentState;
    public CharacterStates _previousState;
    #endregion

    [Serializable]
    public class Weapon
    {
        public Transform projectileSpawnPosition;
        public float delayBullet;
        /// <summary>
        /// The wait between shots in the attack coroutine; SetWeapon overwrites it from
        /// ResourcesController.
        /// </summary>
        public float timeBeforeNextAttack;
        public float speed_projectile;
        public GameObject projectile;
    }

    [SerializeField]
    public Weapon _weapon = new Weapon();

    [Serializable]
    public class MovementSettings
    {
        /// <summary>
        /// OnMovement copies this to the body each physics step; state entries set it.
        /// </summary>
        public Vector2 velocity;

        /// <summary>
        /// These multiply speedX and speedY on patrol entry, so a velocityX of 0 gives a patrol
        /// with no horizontal motion and no Flip.
        /// </summary>
        public float velocityX;              //X direction velocity
        public float velocityY;             //Y direction velocity

        public float speedX;                //X axis movement speed
        public float speedY;                //Y axis movement speed
        /// <summary>
        /// After InitPatrol, destination is only ever set to pointA or pointB, and OnPatrol and the
        /// patrol entry test it with == to learn which way to go.
        /// </summary>
        public Vector3 startPoint;
        public Vector3 pointA;
        public Vector3 pointB;
        public Vector3 destination;

        /// <summary>
        /// Half-width of a horizontal patrol, or the length of a vertical one.
        /// </summary>
        public float distance;
        /// <summary>
        /// Flip toggles this together with the sign of localScale.x, so the two stay paired from
        /// whatever state they start in.
        /// </summary>
        public bool facingRight;
    }

    public MovementSettings _movementSettings = new MovementSettings();

    [Serializable]
    public class AnimationSettings
    {
        /// <summary>
        /// Hashes are computed once, so Animator calls need no string lookups; hitId is compared
        /// with shortNameHash to tell when the hit clip is playing.
        /// </summary>
        public int patrolId = Animator.StringToHash("patrol");
        public int deathId = Animator.StringToHash("death");
        public int idleId = Animator.StringToHash("idle");
        public int turnId = Animator.StringToHash("turn");
        public int hitId = Animator.StringToHash("hit");
        public int deadId = Animator.StringToHash("dead");
        public int attackId = Animator.StringToHash("attack");
        public int currentStateId = Animator.StringToHash("currentState");
    }

    [SerializeField]
    protected AnimationSettings _animationSettings = new AnimationSettings();

   



    /// <summary>
    /// Caches components. GetComponentsInChildren also returns this object's own SpriteRenderer,
    /// and blink toggles every renderer found. Health is set to 100 only here, not on re-enable.
    /// </summary>
    private void Awake()
    {
      _animator = GetComponent<Animator>();
      _rigidbody = GetComponent<Rigidbody2D>();
      _collider = GetComponent<Collider2D>();
      _renderer = GetComponentsInChildren<SpriteRenderer>();
      _transform = GetComponent<Transform>();
      Health = 100;

        SetWeapon();

    }

    public void SetAnimation()
    {
        _animator.SetInteger(_animationSettings.currentStateId, (int)_currentState);
    }    


    /// <summary>
    /// Virtual so subclasses can take projectile speed and cooldown from elsewhere.
    /// </summary>
    public virtual void SetWeapon()
    {
        _weapon.speed_projectile = ResourcesController._Instance.projectileSpeed;
        _weapon.timeBeforeNextAttack = ResourcesController._Instance.timeBeforeNextAttack; 
    }

    /// <summary>
    /// Horizontal case: startPoint (5,2) with distance 3 gives pointA (2,2) and pointB (8,2).
    /// Vertical case: pointA lies distance below the start and pointB is the start itself. z is
    /// forced to 0, and the first target is pointA.
    /// </summary>
    private void InitPatrol()
    {
        _movementSettings.startPoint = _transform.position;

        if (!vertical_movement)
        {
            _movementSettings.pointA = new Vector3(_movementSettings.startPoint.x - _movementSettings.distance, _movementSettings.startPoint.y, 0.0f);
            _movementSettings.pointB = new Vector3(_movementSettings.startPoint.x + _movementSettings.distance, _movementSettings.startPoint.y, 0.0f);
        }
        else
        {
            _movementSettings.pointA = new Vector3(_movementSettings.startPoint.x, _movementSettings.startPoint.y - _movementSettings.distance, 0.0f);
            _movementSettings.pointB = new Vector3(_movementSettings.startPoint.x, _movementSettings.startPoint.y, 0.0f);
        }

        _movementSettings.destination = _movementSettings.pointA;
    }
    /// <summary>
    /// Speed and idle time are also read in OnEnable, so values changed in ResourcesController take
    /// effect each time the enemy is re-enabled.
    /// </summary>
    private void Start()
    {
        this._movementSettings.speedX = ResourcesController._Instance.enemySpeed;
        this.IdleTime = ResourcesController._Instance.idleTime;

        SetWeapon();
    }

    public void OnEnable()
    {
        this.IdleTime = ResourcesController._Instance.idleTime;
        this._movementSettings.speedX = ResourcesController._Instance.enemySpeed;        

        IsAttacking = false;

        SetWeapon();
    }

    /// <summary>
    /// Coroutines stop when the object is disabled, so IsAttacking is cleared or a re-enabled enemy
    /// could never start attacking again. Idle is set without OnStateChange, so TimeInState and
    /// velocity keep their old values.
    /// </summary>
    public void OnDisable()
    {
        IsAttacking = false;
        _currentState = CharacterStates.idle;
    }

    /// <summary>
    /// The Animator receives the state from before this step's transition, and OnMovement runs last
    /// so that a velocity set by a transition applies in the same step.
    /// </summary>
    protected virtual void FixedUpdate()
    {

        SetAnimation();

        OnStateCycle();
        OnMovement();
    }

    /// <summary>
    /// Once in death, no state change happens. Re-entering the current state is ignored, so its
    /// timer and velocity are not reset. Each case runs its entry actions, and the old state is
    /// then saved in _previousState so that hit and attack can return to it.
    /// </summary>
    public virtual void OnStateChange(CharacterStates newState)
    {
        if (_currentState == CharacterStates.death)
            return;


        if (newState == _currentState)
            return;

        switch (newState)
        {
            case CharacterStates.idle:
                if (dead)
                    break;

                // Entering at time 10 with IdleTime 2 makes the first step after 12 switch to
                // patrol.
                TimeInState = Time.time + IdleTime;

                _movementSettings.velocity = Vector3.zero;
                        
                break;

            case CharacterStates.patrol:
                if (dead)
                    break;

                TimeInState = Time.time;

                // Heading to pointA uses the speeds as given, otherwise negated. Only x is scaled
                // by 1.5: velocityX 1 and speedX 2 toward pointA give x = 3, and toward pointB
                // give -3.
                if (_movementSettings.destination == _movementSettings.pointA)
                {
                    _movementSettings.velocity = new Vector2(_movementSettings.velocityX * _movementSettings.speedX * 1.5f, _movementSettings.velocityY * _movementSettings.speedY);
                }
                else
                {
                    _movementSettings.velocity = new Vector2(_movementSettings.velocityX * -_movementSettings.speedX * 1.5f, _movementSettings.velocityY * -_movementSettings.speedY);
                }

                // Flip reads the new velocity, so it must run after the velocity is set; a vertical
                // patrol has no x velocity to face.
                if (_movementSettings.velocity.x != 0)
                    Flip();
                break;

            // Velocity is left as it was, so the body keeps moving while OnStateCycle waits for
            // the hit clip to finish.
            case CharacterStates.hit:
            
                break;
            case CharacterStates.attack:
                // Stopped before turning, as Flip keeps a facing that matches the velocity.
                _movementSettings.velocity = Vector2.zero;
                FlipControll();
                // IsAttacking is true only during a shot's cooldown, so this stops a second
                // coroutine from starting while one waits.
                if (!IsAttacking)
                {
                    // Started by name so that StopCoroutine("attack") in the death entry can stop
                    // it.
                    StartCoroutine("attack");
                }
                break;




            // Disabling the collider and making the body kinematic end further hits and physics.
            // The score is added once, because death cannot be entered again.
            case CharacterStates.death:
                
                SoundManager.Instance.PlayOneShot(ResourcesController._Instance.enemyDead);
                _movementSettings.velocity = Vector3.zero;
                _collider.enabled = false;
                _rigidbody.isKinematic = true;

                StopCoroutine("attack");
                SceneController.Instance.AddScore(ResourcesController._Instance.GetScoreFromEnemey(enemyType));

                break;
           
            case CharacterStates.portal:

                // In portal state the enemy faces the player and then moves away from the player's
                // side. The old velocity is cleared first, or Flip would keep the facing it matches.
                _movementSettings.velocity = Vector2.zero;
                FlipControll();   
                // After FlipControll, facingRight means the player is to the right, so x is
                // negated: velocityX 1 and speedX 2 give -2. Unlike patrol, there is no 1.5
                // factor.
                if (_movementSettings.facingRight)
                    _movementSettings.velocity = new Vector2(_movementSettings.velocityX * -_movementSettings.speedX, _movementSettings.velocityY * _movementSettings.speedY);
                else
                    _movementSettings.velocity = new Vector2(_movementSettings.velocityX * _movementSettings.speedX, _movementSettings.velocityY * _movementSettings.speedY);

                break;
            default:
                break;

        }

        // Saved before the switch so that hit and attack know where to return.
        _previousState = _currentState;

        _currentState = newState;
    }

    

    public void OnMovement()
    {
       
            // The body velocity is overwritten every physics step; a horizontal mover keeps the
            // body's vertical speed, so gravity still pulls it down.
            _rigidbody.velocity = vertical_movement ? _movementSettings.velocity : new Vector2(_movementSettings.velocity.x, _rigidbody.velocity.y);

    }
       

    /// <summary>
    /// Nothing runs while dead is set. In the death state, the cycle does nothing.
    /// </summary>
    public virtual void OnStateCycle()
    {
        if (dead)
            return;


        switch (_currentState)
        {

            case CharacterStates.idle:

                // Both checks can fire in one step. Patrol is entered first, then attack, so
                // _previousState becomes patrol and leaving attack resumes patrol.
                if (Time.time > TimeInState)
                {
                    OnStateChange(CharacterStates.patrol);
                }
                if (PlayerDistanceControll())
                {
                    OnStateChange(CharacterStates.attack);
                }

                break;
            case CharacterStates.patrol:

                // After a switch to attack, OnPatrol still runs this step; if a patrol point is
                // reached, its change to idle replaces attack.
                if (PlayerDistanceControll())
                {
                    OnStateChange(CharacterStates.attack);
                }

                this.OnPatrol();

                break;

            case CharacterStates.hit:

                // normalizedTime above 1 means the layer 0 clip has played through once. The hash
                // check confirms that clip is the hit clip and not the state the Animator was in
                // before it received hit.
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    if (_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == _animationSettings.hitId)
                    {
                        // Returns to the state held before the hit; any other previous state, such
                        // as attack, falls back to idle with a fresh idle timer.
                        switch (_previousState)
                        {
                            case CharacterStates.idle:
                                OnStateChange(CharacterStates.idle);
                                break;
                            case CharacterStates.patrol:
                                OnStateChange(CharacterStates.patrol);
                                break;
                            case CharacterStates.portal:
                                OnStateChange(CharacterStates.portal);
                                break;
                            default:
                                OnStateChange(CharacterStates.idle);
                                break;
                        }

                    }
                }
                break;
            case CharacterStates.death:
                break;
            case CharacterStates.attack:
                if (!PlayerDistanceControll())
                {
                    // With the player out of range, the enemy goes back to what preceded attack,
                    // or to idle if that was anything else.
                    switch (_previousState)
                    {
                        case CharacterStates.idle:
                            OnStateChange(CharacterStates.idle);
                            break;
                        case CharacterStates.patrol:
                            OnStateChange(CharacterStates.patrol);
                            break;
                        case CharacterStates.portal:
                            OnStateChange(CharacterStates.portal);
                            break;
                        default:
                            OnStateChange(CharacterStates.idle);
                            break;
                    }      
                }

                break;
            default:
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Touching a DeadZone trigger removes the enemy at once, with no death state and no score.
        if (col.CompareTag("DeadZone"))
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Turns only when facingRight disagrees with the sign of velocity.x. A zero x velocity counts
    /// as disagreeing, so Flip always turns when not moving. That is why the attack and portal
    /// entries zero the velocity before FlipControll.
    /// </summary>
    public virtual void Flip()
    {
        if (_movementSettings.facingRight && _movementSettings.velocity.x > 0)
            return;

        if (!_movementSettings.facingRight && _movementSettings.velocity.x < 0)
            return;

        _movementSettings.facingRight = !_movementSettings.facingRight;
        Vector3 theScale = _transform.localScale;
        theScale.x *= -1;
        _transform.localScale = theScale;
    }

    /// <summary>
    /// Only the first Ground contact lays out the patrol; later collisions return at once.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (initPatrol)
            return;

        if (collision.collider.CompareTag("Ground"))
        {
            initPatrol = true;
            InitPatrol();
        }
    }

    /// <summary>
    /// Arrival means a squared distance below 0.04, which is within 0.2 units. The next destination
    /// is stored before idle is entered, so the later patrol entry picks the speed sign for the new
    /// target.
    /// </summary>
    protected void OnPatrol()
    {
        if (_movementSettings.destination == _movementSettings.pointA)
        {
            if ((_movementSettings.destination - _transform.position).sqrMagnitude < 0.04f)
            {
                _movementSettings.destination = _movementSettings.pointB;
                OnStateChange(CharacterStates.idle);
            }
        }
        else
        {
            if ((_movementSettings.destination - _transform.position).sqrMagnitude < 0.04f) 
            {
                _movementSettings.destination = _movementSettings.pointA;
                OnStateChange(CharacterStates.idle);
            }
        }
    }

    /// <summary>
    /// Damage 30 on 100 health leaves 70 and enters hit. A second hit while already in hit is
    /// ignored by OnStateChange but still lowers health, and once in death, health keeps falling
    /// with no state change.
    /// </summary>
    public void TakeDamage(int damage)
    {
        Health = Health - damage;
        if (Health <= 0)
        {
            OnStateChange(CharacterStates.death);
        }
        else
        {
            OnStateChange(CharacterStates.hit);
        }
    }

    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Turns to face the player; a player at the same x counts as being to the left.
    /// </summary>
    public void FlipControll()
    {
        if (transform.position.x >= PlayerPosition.position.x && _movementSettings.facingRight)
        {
            Flip();

        }

        if (transform.position.x < PlayerPosition.position.x && !_movementSettings.facingRight)
        {
            Flip();

        }
    }

    /// <summary>
    /// Compares squared lengths, so no square root is needed. With distanceToAttack 3, a player
    /// offset by (2,2) gives 8 &lt;= 9, which is in range. &amp;&amp; binds tighter than ?:, so
    /// canAttack must also be true.
    /// </summary>
    public bool PlayerDistanceControll()
    {

        return (PlayerPosition.position - transform.position).sqrMagnitude <= distanceToAttack * distanceToAttack && canAttack ? true : false;

    }

    /// <summary>
    /// Fires one projectile per pass and then waits timeBeforeNextAttack. It ends once the player
    /// is out of range at the loop check. Leaving the attack state does not stop it; only the death
    /// entry or disabling the object does.
    /// </summary>
    IEnumerator attack()
    {
        while (PlayerDistanceControll())
        {
            IsAttacking = true;
           
            FlipControll();
            SoundManager.Instance.PlaySingle(ResourcesController._Instance.enemyFire);
            Vector3 pos = new Vector3(_weapon.projectileSpawnPosition.transform.position.x, _weapon.projectileSpawnPosition.transform.position.y, 0);
            // Facing right rotates the projectile 180 degrees about z and gives it positive x
            // speed; facing left uses no rotation and negative speed.
            Quaternion rot = _movementSettings.facingRight ? Quaternion.Euler(0.0f, 0.0f, 180.0f) : Quaternion.Euler(0.0f, 0.0f, 0.0f);
            var obj = Instantiate(_weapon.projectile, pos, rot);
            projectileController projectile = obj.GetComponent<projectileController>();
            projectile.velocity = _movementSettings.facingRight ? new Vector2(_weapon.speed_projectile, 0.0f) : new Vector2(-_weapon.speed_projectile, 0.0f);
            yield return new WaitForSeconds(_weapon.timeBeforeNextAttack);
            IsAttacking = false;
        }
        
        
    }

    /// <summary>
    /// Runs three off/on cycles of 0.1 s each, 0.6 s in all, and the final loop turns every cached
    /// renderer back on. The portal starts it by name.
    /// </summary>
    public IEnumerator blink()
    {

        for (int i = 0; i < 3; ++i)
        {


            foreach (var item in _renderer)
            {

                item.enabled = false;
            }

            yield return new WaitForSeconds(0.1f);

            foreach (var item in _renderer)
            {
                item.enabled = true;
            }
            yield return new WaitForSeconds(0.1f);

        }

        foreach (var item in _renderer)
        {
            item.enabled = true;
        }

    }

    /// <summary>
    /// Checks the state machine, not the dead field.
    /// </summary>
    public bool IsDead()
    {
         if (_currentState == CharacterStates.death)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns this component, so callers that only have the IDamage can reach the MonoBehaviour.
    /// </summary>
    public MonoBehaviour getGO()
    {
        return this;
    }
}
