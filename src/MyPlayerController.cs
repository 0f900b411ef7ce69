/*
 * Drives the player character: it takes horizontal input through SetVelocityX and turns it into
 * rigidbody velocity each physics step. It also runs a state machine whose current state is pushed
 * to the Animator every frame. OnStateChange applies the side effects of each transition, such as
 * jump forces, death handling and winning, while OnStateCycle advances transitions that end on a
 * condition, such as jump to falling and landing. Damage arrives from collisions, spikes and other
 * callers through TakeDamage, which updates the heart icons held by SceneController and lets the
 * Health setter trigger death at zero. Once death is entered, the dead flag stops further movement
 * and firing, and the death guard blocks any later transition.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class MyPlayerController : MonoBehaviour, IDamage
{
    #region public's variables

    /// <summary>
    /// Found with GetComponent in Start, replacing any inspector value; used for the jump and
    /// landing trail effects.
    /// </summary>
    public WalkTrailController walkTrail;                                                       // controller for walk effect trails 

    /// <summary>
    /// Jumps made since the last landing; a jump request is refused at 2, and landing in
    /// OnStateCycle resets it to 0.
    /// </summary>
    public int jumpCount;                                                                       // store the count of jump
    /// <summary>
    /// Set only on entering death; Update then skips firing and FixedUpdate skips state and
    /// movement updates, but OnAnimation still runs.
    /// </summary>
    public bool dead;                                                                           // determines if the player is already dead to stop update.
    /// <summary>
    /// Backing field of Health; writing it directly skips the death check in the setter.
    /// </summary>
    public int health;                                                                          // Player's health
    /// <summary>
    /// Animator layer index that plays the hit animation; OnStateCycle sets its weight to 0 once
    /// the clip has finished.
    /// </summary>
    public int anim_layer_hit;                                                                  // Animation layer for Hit
    public bool isCollided;                                                                     // just store if the player collide with a another box-collider
    /// <summary>
    /// Invoked once when the death state is entered, before the scene controller is told the level
    /// failed.
    /// </summary>
    public UnityEvent player_died;
    public SpriteRenderer eyes_left;
    public Transform pivot;
    public float timeInState;
    #endregion

    #region private's variables

    WeaponHandler               _weaponHandler;                                                  // instance of scripts of weapons.                                        
    Animator                    _animator;                                                      // animator.                                          
    public Rigidbody2D          _rigidbody;                                                      // rigidbody.                                       
    Collider2D                  _collider;                                                      // collider.   
    SpriteRenderer[]            _renderer;                                                      // sprite renderer.
    public CharacterSoundManager  _charSoundManager;                                                // sound's manager.

    private Transform       _transform;                                                         // instance of the transform.
    /// <summary>
    /// Length of the three downward rays cast by IsGrounded from the bottom of the collider.
    /// </summary>
    public float            distToGround;

    public CharacterStates newState;
    public CharacterStates currentState;
    /// <summary>
    /// State held before the last call that got past the guards in OnStateChange; the hit handling
    /// uses it to decide where to resume.
    /// </summary>
    public CharacterStates previousState;

    [SerializeField]
    public AnimationSettings _animationSettings;
     
    /// <summary>
    /// Set by the attack and death cases; SetVelocityX ignores input while it is true, and every
    /// transition past the guards clears it first.
    /// </summary>
    public bool DoNotInterruptibleState;

    [SerializeField]
    public MovementSettings     _movementSettings;                                              // all settings variables for the movement.

    /// <summary>
    /// Maximum number of hearts; overwritten in Start from ResourcesController, and Health is
    /// clamped to it.
    /// </summary>
    public int health_count = 3;

    /// <summary>
    /// Animation state hashes from which GetAnimHash picks at random.
    /// </summary>
    public List<int> AnimHash = new List<int>();

    /// <summary>
    /// Invulnerability flag for collision damage: it stays set for two seconds after an enemy or
    /// flame barrel hit, so OnCollisionStay2D does not deal damage every physics step.
    /// </summary>
    public bool takeDamage;
    bool fire;
    /// <summary>
    /// Seconds spent off the ground, reset to 0 on landing; after 0.1 s without a jump, OnMovement
    /// switches to falling.
    /// </summary>
    public float falling;


    #endregion
    #region class vars
    /// <summary>
    /// Animator parameter hashes computed once, so per-frame setters avoid string lookups; each
    /// string must match a parameter name in the Animator controller.
    /// </summary>
    [System.Serializable]
    public class AnimationSettings
    {
        public int FireId = Animator.StringToHash("Fire");
        public int SpeedX = Animator.StringToHash("SpeedX");
        public int IsGround = Animator.StringToHash("IsGround");
        public int IsDead = Animator.StringToHash("IsDead");
        public int currentStateId = Animator.StringToHash("currentState");
    }

    [System.Serializable]
    public class MovementSettings
    {
        /// <summary>
        /// Refreshed by OnMovement each physics step and also set directly on landing.
        /// </summary>
        public bool IsGrounded;
        /// <summary>
        /// The x component holds the horizontal input direction, which OnMovement multiplies by
        /// speedX; Flip treats exactly 1 as right and exactly -1 as left.
        /// </summary>
        public Vector2 _velocity;
        /// <summary>
        /// Copy of _velocity taken at every transition past the guards; the walk case restores x
        /// from it.
        /// </summary>
        public Vector2 _previousVelocity;

        public float speedX;
        /// <summary>
        /// Upward force of a jump from the ground, and 1.2 times that in the air; restored from
        /// speedJump on landing.
        /// </summary>
        public float speedY;
        public float speedJump;
        public float speedJumpFromEnemy;
        public float timeJump;
        public float gravity = 5;
        /// <summary>
        /// Flip toggles this together with the sign of localScale.x, and the weapon fires in this
        /// direction.
        /// </summary>
        public bool facingRight;
        /// <summary>
        /// Layers that the ground rays in IsGrounded can hit.
        /// </summary>
        public LayerMask groundLayer;
        public float maxSpeed;
    }

    /// <summary>
    /// The integer value of each state is sent to the Animator, so reordering or inserting members
    /// changes what the controller receives (idle is 0, win is 9).
    /// </summary>
    public enum CharacterStates
    {
        idle,
        walk,
        run,
        jump,
		attack,
        attack_2,
        hit,
        death,
        falling,
        win
    }

    public enum DeathType
    {
        enemy,
        energy
    }
    #endregion

    #region public's properties

    /// <summary>
    /// Setting a value of 0 or below enters the death state; the death guard in OnStateChange
    /// ignores any later attempt.
    /// </summary>
    public int Health
    {
        get
        {
            return health;
        }
        set
        {
            health = value;
            if (health <= 0)
            {
                OnStateChange(CharacterStates.death);
            }
        }
    }

    public bool Fire
    {
        get
        {
            return fire;
        }
        set
        {
            fire = value;
        }
    }

    #endregion

    #region unity methods
    /// <summary>
    /// Caches components and fills health from ResourcesController. The heart icon list must hold
    /// at least health_count entries, because icons 0 to health_count - 1 are switched on; for
    /// example, 3 hearts turns on icons 0, 1 and 2.
    /// </summary>
    void Start()
    {
        _animator = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody2D>();
        // Fetched as a BoxCollider2D; IsGrounded reads its bounds.
        _collider = GetComponent<BoxCollider2D>();
        _renderer = GetComponentsInChildren<SpriteRenderer>();
        _transform = GetComponent<Transform>();
        _weaponHandler = GetComponent<WeaponHandler>();
        _charSoundManager = GetComponent<CharacterSoundManager>();

        health_count = ResourcesController._Instance.health_count;
        health = health_count;

        for (int i = 0; i < health_count; i++)
        {
            SceneController.Instance.heathController.healths[i].gameObject.SetActive(true);
        }


        walkTrail = GetComponent<WalkTrailController>();
        OnStateChange(CharacterStates.idle);
    }

    /// <summary>
    /// Animator parameters are refreshed even after death so that the death state value reaches the
    /// Animator; firing repeats every frame while fire is set.
    /// </summary>
    void Update()
    {
        OnAnimation();
        if (dead) return;

        if (fire)
        {
            OnFire();
        }
    }

    /// <summary>
    /// State checks run before movement, so a change made here, such as landing into idle with zero
    /// velocity, already applies to this step's velocity.
    /// </summary>
    void FixedUpdate()
    {
        if (dead) return;

        OnStateCycle();
        OnMovement();
    }

    /// <summary>
    /// Declared as a coroutine, which Unity allows for collision messages, so the two-second wait
    /// runs after the damage and further contacts deal nothing while takeDamage is true. Enemies
    /// already in their death state deal no damage.
    /// </summary>
    IEnumerator OnCollisionStay2D(Collision2D collision)
    {
        if (collision.collider.GetComponent<MyEnemyController>() && !takeDamage)
        {
            var enemy = collision.collider.transform.GetComponent<MyEnemyController>();
            if (enemy._currentState == MyEnemyController.CharacterStates.death)
            {
                yield break;
            }
            else if (collision.contacts.Length > 0)
            {
                TakeDamage(1);
                takeDamage = true;
                yield return new WaitForSeconds(2);
                takeDamage = false;
            }
        }
        else if (collision.collider.GetComponent<FlameBarrel>() && !takeDamage && collision.contacts.Length > 0)
        {
            TakeDamage(1);
            takeDamage = true;
            yield return new WaitForSeconds(2);
            takeDamage = false;
        }
    }

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so the index runs from 0 to Count - 1;
    /// with an empty list the index is 0 and the lookup throws.
    /// </summary>
    public int GetAnimHash()
    {
        return AnimHash[(UnityEngine.Random.Range(0, AnimHash.Count))];
    }

    #endregion

    #region states

    /// <summary>
    /// The guards run first: nothing leaves death, a repeat of the current state is dropped except
    /// jump (which is how a second jump is requested), and a third jump is refused.
    /// </summary>
    public void OnStateChange(CharacterStates newState)
    {

        if (currentState == CharacterStates.death) return;

        if (newState == currentState && newState != CharacterStates.jump) return;

        if (newState == CharacterStates.jump && jumpCount >= 2) return;


        DoNotInterruptibleState = false;
        previousState = currentState;
        _movementSettings._previousVelocity = _movementSettings._velocity;

        switch (newState)
        {
            case CharacterStates.idle:

                // Idle is refused in the air, but by this point previousState and
                // _previousVelocity have already been overwritten.
                if (!_movementSettings.IsGrounded)
                    return;
                _movementSettings._velocity = Vector2.zero;

                currentState = CharacterStates.idle;

                break;

            case CharacterStates.walk:
                // x comes from the copy taken just above, so walk keeps the current input
                // direction.
                _movementSettings._velocity.x = _movementSettings._previousVelocity.x;

                currentState = CharacterStates.walk;

                break;

            case CharacterStates.run:
                currentState = CharacterStates.run;
                break;

            case CharacterStates.jump:
                if (jumpCount < 2)
                {

                    currentState = CharacterStates.jump;

                    walkTrail.JumpTrailInstantiate();
                    
                    // Continuous detection is used while airborne; landing sets it back to
                    // Discrete.
                    _rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                    _animator.Play("jump");

                    // Clearing vertical velocity makes each jump start from zero vertical speed,
                    // so a mid-air jump made while falling is not weakened by the downward speed.
                    _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, 0, 0);
                    // From the ground the upward force is speedY, and in the air it is 1.2 times
                    // that: with speedY 500 the second jump pushes 600. The x force is the raw
                    // input direction, not scaled by speedX.
                    if (_movementSettings.IsGrounded)
                    {
                        _rigidbody.AddForce(new Vector2(_movementSettings._velocity.x, _movementSettings.speedY));
                    }
                    else
                    {
                        _rigidbody.AddForce(new Vector2(_movementSettings._velocity.x, _movementSettings.speedY * 1.2f));
                    }
                    // The first jump leaves jumpCount at 1 and plays the short jump sound; the
                    // second makes it 2 and plays the long one.
                    jumpCount++;
                    if (jumpCount != 2)
                    {
                        _charSoundManager.PlaySingle(ResourcesController._Instance.playerJump);
                    }
                    else
                    {
                        _charSoundManager.PlaySingle(ResourcesController._Instance.playerJumpLong);
                    }
                    _rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                }

                break;

            case CharacterStates.falling:
                _animator.Play("falling");
                _rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                currentState = CharacterStates.falling;
                break;

            case CharacterStates.attack:
                DoNotInterruptibleState = true;
                break;
            case CharacterStates.hit:
                break;

            // Entered at most once, because the first guard rejects every later call; camera
            // following is switched off so the view stays where the player died.
            case CharacterStates.death:

                SoundManager.Instance.musicSource.Stop();
                DoNotInterruptibleState = true;
                _movementSettings._velocity = Vector2.zero;
                _charSoundManager.PlaySingle(ResourcesController._Instance.playerDied);
                _animator.SetTrigger("death");
                _rigidbody.velocity = Vector2.zero;
                Camera.main.GetComponent<CameraMove>().enabled = false;
                dead = true;
                currentState = CharacterStates.death;
                player_died.Invoke();
                SceneController.Instance.OnStateChange(SceneController.levelState.levelFailed);
                break;
            // A second WonArea trigger is dropped by the same-state guard, so the level is
            // reported won once.
            case CharacterStates.win:
                _charSoundManager.PlaySingle(ResourcesController._Instance.playerWon);
                currentState = CharacterStates.win;
                SceneController.Instance.OnStateChange(SceneController.levelState.levelWon);
                break;
        }
    }

    IEnumerator death()
    {
        yield return new WaitForSeconds(1f);
        _rigidbody.gravityScale = 0.5f;
        _collider.enabled = false;
    }

    IEnumerator PlayMusicDeath(float delay)
    {
        yield return new WaitForSeconds(delay);
        _charSoundManager.PlaySingle(ResourcesController._Instance.playerDied);
    }
    /// <summary>
    /// Advances states that end on a condition rather than on input; called from FixedUpdate before
    /// OnMovement.
    /// </summary>
    void OnStateCycle()
    {
        switch (currentState)
        {
            case CharacterStates.idle:
                break;
            case CharacterStates.walk:
                break;
            case CharacterStates.run:
                break;
            case CharacterStates.jump:

                // Negative vertical velocity means the jump has peaked.
                if (_rigidbody.velocity.y < 0)
                   OnStateChange(CharacterStates.falling);
                break;
            case CharacterStates.falling:
                // Landing resets the jump count so two jumps are available again, and speedY is
                // restored from speedJump.
                if (IsGrounded())
                {
                    jumpCount = 0;
                    _rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                    walkTrail.JumpTrailInstantiate();
                   
                    // The player lands into walk while horizontal input is held, otherwise into
                    // idle, which reads the grounded flag, so it is brought up to date first.
                    _movementSettings.IsGrounded = true;
                    if (_movementSettings._velocity.x != 0)
                    {
                        OnStateChange(MyPlayerController.CharacterStates.walk);
                    }
                    else
                    {
                        OnStateChange(MyPlayerController.CharacterStates.idle);
                    }
                    _movementSettings.speedY = _movementSettings.speedJump;
                }
                break;
			case CharacterStates.attack:
					break;

		case CharacterStates.hit:
				// normalizedTime above 1 means the hit clip on that layer has played through once;
				// the layer weight is then set to 0 and the layer is reset to idle so it stops
				// affecting the pose.
				if (_animator.GetCurrentAnimatorStateInfo(anim_layer_hit).normalizedTime > 1)
				{
                    _animator.SetLayerWeight(anim_layer_hit, 0);
                    _animator.Play("idle", anim_layer_hit);
                    // Resumes the state held before the hit; a jump resumes as falling, so the
                    // jump force is not applied again.
                    switch (previousState)
					{
					case CharacterStates.idle:
						OnStateChange(CharacterStates.idle);
						break;
					case CharacterStates.walk:
						OnStateChange(CharacterStates.walk);
						break;
					case CharacterStates.jump:
						OnStateChange(CharacterStates.falling);
						break;
					case CharacterStates.falling:
						OnStateChange(CharacterStates.falling);
						break;

					default:
						OnStateChange(CharacterStates.idle);
						break;
					}
				}

				break;
			case CharacterStates.death:

				break;
		}
    }
    #endregion

    #region animation
    /// <summary>
    /// currentState is sent as its enum integer; for example, falling sends 8.
    /// </summary>
    public void OnAnimation()
    {
        _animator.SetBool(_animationSettings.FireId, fire);
        _animator.SetInteger(_animationSettings.currentStateId, (int)currentState);
    }

    public void OnFire()
    {
        _weaponHandler.FireCurrentWeapon(_movementSettings.facingRight);
    }

    /// <summary>
    /// Three off-on cycles of 0.1 s each, 0.6 s in all, started by name from TakeDamage. Renderers
    /// tagged Eyes stay hidden while the character faces right, and those tagged Eyes_Closed stay
    /// hidden during the cycles but are switched on by the final pass.
    /// </summary>
    public IEnumerator blink()
    {
        for (int i = 0; i < 3; i++)
        {
            foreach (SpriteRenderer renderer in _renderer)
            {
                renderer.enabled = false;
            }

            yield return new WaitForSeconds(.1f);

            foreach (SpriteRenderer renderer in _renderer)
            {
                if (_movementSettings.facingRight && renderer.gameObject.CompareTag("Eyes"))
                {
                    continue;
                }
                else if (renderer.gameObject.CompareTag("Eyes_Closed"))
                    continue;
                renderer.enabled = true;
            }
            yield return new WaitForSeconds(.1f);
        }
        foreach (SpriteRenderer renderer in _renderer)
        {
            if (_movementSettings.facingRight && renderer.gameObject.CompareTag("Eyes"))
            {
                continue;
            }
            renderer.enabled = true;
        }
    }

    #endregion

    #region movements

    /// <summary>
    /// Returns when the facing already matches the input (right with x exactly 1, left with x
    /// exactly -1); otherwise it toggles facingRight and mirrors the sprite by negating
    /// localScale.x.
    /// </summary>
    public void Flip()
    {
        if (_movementSettings.facingRight && _movementSettings._velocity.x == Vector2.right.x) return;
        if (!_movementSettings.facingRight && _movementSettings._velocity.x == Vector2.left.x) return;

        _movementSettings.facingRight = !_movementSettings.facingRight;

        Vector3 to = _transform.localScale;
        to.x *= -1;
        _transform.localScale = to;
    }

    /// <summary>
    /// Entry point for horizontal input, ignored while DoNotInterruptibleState is set. On the
    /// ground outside a jump, nonzero input enters walk and zero enters idle. The value is stored
    /// for OnMovement either way, and only nonzero input can turn the character.
    /// </summary>
    public void SetVelocityX(float value)
    {

        if (DoNotInterruptibleState) return;

        if (_movementSettings.IsGrounded && currentState != CharacterStates.jump)
        {
            if (value != 0)
            {
                OnStateChange(CharacterStates.walk);
            }
            else
            {
                OnStateChange(CharacterStates.idle);
            }
        }

        if (_movementSettings._velocity.x != value) _movementSettings._velocity.x = value;

        if (value != 0) Flip();

    }

    /// <summary>
    /// Called from FixedUpdate, where Time.deltaTime gives the fixed step, so falling counts
    /// physics time.
    /// </summary>
    public void OnMovement()
    {
        _movementSettings.IsGrounded = IsGrounded();
        if (_movementSettings.IsGrounded)
        {
            falling = 0;
        }
        else
        {
            falling += Time.deltaTime;
        }

        // The vertical velocity from physics is kept; only x is replaced.
        Vector2 velocity = _rigidbody.velocity;
        velocity.x = 0;



        // This handles walking off a ledge: 0.1 s in the air outside the jump, falling, attack and
        // death states starts falling, while shorter gaps do not.
        if (falling >= 0.1f && currentState != CharacterStates.jump && currentState != CharacterStates.falling && currentState != CharacterStates.attack && currentState != CharacterStates.attack_2 && currentState != CharacterStates.death)
        {
            OnStateChange(CharacterStates.falling);
        }

        // For example, input -1 with speedX 6 gives -6 units per second.
        velocity.x = _movementSettings._velocity.x * _movementSettings.speedX;
        _rigidbody.velocity = velocity;

    }

    /// <summary>
    /// Any nonzero vertical velocity counts as airborne unless the transform has a parent, in which
    /// case the rays decide. Otherwise three rays of length distToGround go down from the
    /// bottom-left, centre and bottom-right of the collider, and a hit from any of them counts as
    /// grounded.
    /// </summary>
    public bool IsGrounded()
    {
        if (_rigidbody.velocity.y != 0 && (transform.parent == null))
        {
            return false;
        }

        var bottomY = _collider.bounds.min.y;
        var leftX = _collider.bounds.min.x;
        var rightX = _collider.bounds.max.x;
        var centerX = _collider.bounds.center.x;

        return Physics2D.Raycast(new Vector2(centerX, bottomY), -_transform.up, distToGround, _movementSettings.groundLayer) ||
             Physics2D.Raycast(new Vector2(leftX, bottomY), -_transform.up, distToGround, _movementSettings.groundLayer) ||
             Physics2D.Raycast(new Vector2(rightX, bottomY), -_transform.up, distToGround, _movementSettings.groundLayer);

    }

    /// <summary>
    /// The Undying setting makes the damage 0, but the hit sound, blink, heart icon removal and hit
    /// transition still happen.
    /// </summary>
    public void TakeDamage(int damage)
    {
        if (GameManager.Instance.Undying)
        {
            damage = 0;
        }

        if (currentState != CharacterStates.death)
        {
            _charSoundManager.PlaySingle(ResourcesController._Instance.playerHit);

            StartCoroutine("blink");
            // The removed icon is the top heart before the change: with Health at 3 it is icon 2.
            SceneController.Instance.heathController.DeleteHeath(Health - 1);

            // Clamped to 0..health_count. Reaching 0 runs the setter's death transition, and the
            // hit request below is then rejected by the death guard.
            Health = Mathf.Clamp(Health - damage, 0, health_count);
            OnStateChange(CharacterStates.hit);
            SceneController.Instance.UpdateUI();
        }
    }

    /// <summary>
    /// Clamped to health_count, so at 3 of 3 hearts the value stays 3 and icon 2 is added again;
    /// the icon index is the new Health - 1.
    /// </summary>
    public void AddHealth(int health)
    {
        Health = (int)Mathf.Clamp(Health + health, 0, health_count);
        SceneController.Instance.heathController.AddHeath(Health - 1);
        SceneController.Instance.UpdateUI();
    }

    /// <summary>
    /// Trigger zones tagged DeadZone kill at once regardless of health; WonArea ends the level as
    /// won.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("DeadZone"))
        {
            OnStateChange(CharacterStates.death);
        }
        else if (col.CompareTag("WonArea"))
        {
            OnStateChange(CharacterStates.win);
        }
    }

    public bool IsDead()
    {
        return currentState == CharacterStates.death;
    }

    /// <summary>
    /// Returns this component itself.
    /// </summary>
    public MonoBehaviour getGO()
    {
        return this;
    }
    #endregion
}
