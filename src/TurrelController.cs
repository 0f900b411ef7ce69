/*
 * Runs a stationary enemy that aims at the player in eight directions and fires projectiles. Each
 * frame, Update sends the state to the Animator and then runs OnStateCycle. In that cycle, idle
 * switches to attack when the player is in range, attack re-aims every frame and falls back to
 * idle when the player leaves range, and hit returns to idle once the hit clip has finished.
 * OnStateChange starts the firing coroutine, which uses the spawn point, rotation and velocity
 * from the latest OnAttack. TakeDamage moves the enemy to hit or dead, and dead is final.
 */
using UnityEngine;
using System.Collections;

public class TurrelController : MonoBehaviour, IDamage
{
    /// <summary>
    /// SetWeapon overwrites speed_projectile and timeBeforeNextAttack, and OnAttack rewrites the
    /// spawn position, velocity and rotation on every aim.
    /// </summary>
    [System.Serializable]
    public class Weapon
    {
        public Transform projectileSpawnPosition;
        public float delayBullet;
        public float timeBeforeNextAttack;
        public float speed_projectile;
        /// <summary>
        /// Each component is plus or minus speed_projectile, or 0, so with speed 5 a diagonal shot
        /// gets (-5, 5), a magnitude of about 7.07 against 5 for a straight shot.
        /// </summary>
        public Vector2 current_speed_projectile;
        public float offset;
        public GameObject projectile;
        public Quaternion rot;
    }

    [SerializeField]
    public Weapon _weapon = new Weapon();

    /// <summary>
    /// These values are sent as integers 0 to 3 to the Animator "currentState" parameter, so
    /// reordering them changes which animation plays.
    /// </summary>
    public enum CharacterStates
    {
        idle,
        hit,
        dead,
        attack
    }
    public CharacterStates _currentState;
    public CharacterStates _previousState;
    /// <summary>
    /// When this is false, the range check fails, so the enemy cannot enter attack and any firing
    /// loop ends; leaving attack sets it back to true.
    /// </summary>
    public bool canAttack;
    /// <summary>
    /// This is compared squared, so a value of 4 allows a squared distance of up to 16.
    /// </summary>
    public float distanceToAttack;
    public LayerMask leyerMask;
    public float health;


    public float Health
    {
        get { return health; }
        set { health = value; }
    }
    
    public Sprite sprite45;
    public Sprite sprite90;
    public Sprite sprite135;
    public Sprite sprite180;
    public Sprite sprite225;
    public Sprite sprite270;
    public Sprite sprite315;
    public Sprite sprite360;
    public Transform bulletSpawn45;
    public Transform bulletSpawn90;
    public Transform bulletSpawn135;
    public Transform bulletSpawn180;
    public Transform bulletSpawn225;
    public Transform bulletSpawn270;
    public Transform bulletSpawn315;
    public Transform bulletSpawn360;
    public Transform currentBulletSpawn;
    public SpriteRenderer _render;
    public Animator _animator;
    /// <summary>
    /// The firing loop sets this true before each shot and false after the wait. OnStateChange
    /// reads it so that only one firing coroutine runs at a time.
    /// </summary>
    public bool isAttacking;


    [System.Serializable]
    public class AnimationSettings
    {
        /// <summary>
        /// The hashes are computed once per instance, so the Animator calls avoid string lookups
        /// each frame.
        /// </summary>
        public int currentStateId = Animator.StringToHash("currentState");
        public int hitId = Animator.StringToHash("hit");
    }
    
    [SerializeField]
    protected AnimationSettings _animationSettings = new AnimationSettings();

    public void SetAnimation()
    {
        _animator.SetInteger(_animationSettings.currentStateId, (int)_currentState);
    }


    /// <summary>
    /// SetWeapon runs from Awake, Start and OnEnable. Each call adds a fresh random delay of 0 to
    /// 1.5 seconds, so a base delay of 2 gives between 2 and 3.5 seconds between shots.
    /// </summary>
    public virtual void SetWeapon()
    {
        _weapon.speed_projectile = ResourcesController._Instance.projectileSpeed;
        _weapon.timeBeforeNextAttack = ResourcesController._Instance.timeBeforeNextAttack + Random.Range(0, 1.5f);
    }

    void Awake()
    {
        SetWeapon();
    }
    // Use this for initialization
    void Start()
    {
        _render = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
        // This gives a spawn point before the first aim; OnAttack replaces it.
        _weapon.projectileSpawnPosition = bulletSpawn90;
        SetWeapon();
        // The value set here replaces any health set in the Inspector.
        Health = 100;
    }

    // Update is called once per frame
    void Update()
    {
        SetAnimation();
        OnStateCycle();
    }

    public virtual void OnStateCycle()
    {
        switch (_currentState)
        {
            case CharacterStates.idle:
                if (PlayerDistanceControll())
                {
                    OnStateChange(CharacterStates.attack);
                }
                break;
            case CharacterStates.hit:

                // A normalizedTime above 1 means the clip has played through once. The hash check
                // makes sure that clip is the hit clip and not the one being left, before the
                // enemy returns to idle.
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    if (_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == _animationSettings.hitId)
                    {
                        switch (_previousState)
                        {
                            case CharacterStates.idle:
                                OnStateChange(CharacterStates.idle);
                                break;
                            default:
                                OnStateChange(CharacterStates.idle);
                                break;
                        }
                    }

                }
                break;
            // Nothing runs per frame here, and OnStateChange refuses every change once the enemy
            // is dead.
            case CharacterStates.dead:
               
                break;
            case CharacterStates.attack:
            
                // Aiming every frame makes each shot from the firing loop use the player's latest
                // direction.
                OnAttack();
                if (!PlayerDistanceControll())
                {
                    switch (_previousState)
                    {
                        case CharacterStates.idle:
                            OnStateChange(CharacterStates.idle);
                            break;
                        default:
                            OnStateChange(CharacterStates.idle);
                            break;
                    }
                    // This sets the range check up to succeed again when the player next comes
                    // close.
                    canAttack = true;
                }
                break;
        }
    }

    /// <summary>
    /// The angle is measured counter-clockwise from straight up. The four main directions cover
    /// bands of 60 or 90 degrees and the diagonals cover 15 degrees. For example, 40 degrees picks
    /// sprite45 and velocity (-speed, speed). An angle of exactly 0 matches no band, so the
    /// previous aim stays.
    /// </summary>
    void OnAttack()
    {
        float angle = CalculateAngle(this.transform.position, SceneController.Instance._playerController.pivot.position);

        if ((angle > 0 && angle <= 30) || (angle > 330 && angle <= 360))
        {
            _render.sprite = sprite360;
            _weapon.projectileSpawnPosition = bulletSpawn360;
            _weapon.current_speed_projectile = new Vector2(0, _weapon.speed_projectile);
            _weapon.rot = Quaternion.Euler(0, 0, -90);

        }
        else if (angle > 30 && angle <= 45)
        {
            _render.sprite = sprite45;
            _weapon.projectileSpawnPosition = bulletSpawn45;
            _weapon.current_speed_projectile = new Vector2(-_weapon.speed_projectile, _weapon.speed_projectile);
            _weapon.rot = Quaternion.Euler(0, 0, -45);

        }
        else if (angle > 45 && angle <= 135)
        {
            _render.sprite = sprite90;
            _weapon.projectileSpawnPosition = bulletSpawn90;
            _weapon.current_speed_projectile = new Vector2(-_weapon.speed_projectile, 0);
            _weapon.rot = Quaternion.Euler(0, 0, 0);


        }
        else if (angle > 135 && angle <= 150)
        {
            _render.sprite = sprite135;
            _weapon.projectileSpawnPosition = bulletSpawn135;
            _weapon.current_speed_projectile = new Vector2(-_weapon.speed_projectile, -_weapon.speed_projectile);
            _weapon.rot = Quaternion.Euler(0, 0, 45);

        }
        else if (angle > 150 && angle <= 210)
        {
            _render.sprite = sprite180;
            _weapon.projectileSpawnPosition = bulletSpawn180;
            _weapon.current_speed_projectile = new Vector2(0, -_weapon.speed_projectile);
            _weapon.rot = Quaternion.Euler(0, 0, 90);

        }
        else if (angle > 210 && angle <= 225)
        {
            _render.sprite = sprite225;
            _weapon.projectileSpawnPosition = bulletSpawn225;
            _weapon.current_speed_projectile = new Vector2(_weapon.speed_projectile, -_weapon.speed_projectile);
            _weapon.rot = Quaternion.Euler(0, 0, 135);

        }
        else if (angle > 225 && angle <= 315)
        {
            _render.sprite = sprite270;
            _weapon.projectileSpawnPosition = bulletSpawn270;
            _weapon.current_speed_projectile = new Vector2(_weapon.speed_projectile, 0);
            _weapon.rot = Quaternion.Euler(0, 0, 180);

        }
        else if (angle > 315 && angle <= 330)
        {
            _render.sprite = sprite315;
            _weapon.projectileSpawnPosition = bulletSpawn315;
            _weapon.current_speed_projectile = new Vector2(_weapon.speed_projectile, _weapon.speed_projectile);
            _weapon.rot = Quaternion.Euler(0, 0, -135);
        }

    }

    /// <summary>
    /// FromToRotation from up to the offset gives a z angle from 0 to 360. A target to the left
    /// gives 90, and one below gives 180. Only the z angle is used, so the result assumes positions
    /// on the XY plane.
    /// </summary>
    public float CalculateAngle(Vector3 from, Vector3 to)
    {
        return Quaternion.FromToRotation(Vector3.up, to - from).eulerAngles.z;
    }

    /// <summary>
    /// With 100 health, two hits of 40 leave 20 and switch to hit, and a third leaves -20 and
    /// switches to dead. Later damage still lowers Health, but the state stays dead.
    /// </summary>
    public void TakeDamage(int damage)
    {
        Health = Health - damage;
        if (Health <= 0)
        {
            OnStateChange(CharacterStates.dead);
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


    public bool PlayerDistanceControll()
    {
        // Comparing squared lengths gives the same result as comparing distances, without a square
        // root.
        return (PlayerPosition.position - this.transform.position).sqrMagnitude <= distanceToAttack * distanceToAttack && canAttack;
    }

    /// <summary>
    /// Each pass fires one projectile and then waits timeBeforeNextAttack. The loop ends once the
    /// range check fails after a wait, which also happens when canAttack is false.
    /// </summary>
    IEnumerator attack()
    {
        while (PlayerDistanceControll())
        {
            isAttacking = true;
            SoundManager.Instance.PlaySingle(ResourcesController._Instance.enemyFire);
            // Z is forced to 0 so the projectile lies on the 2D plane whatever the spawn
            // transform's depth.
            Vector3 pos = new Vector3(_weapon.projectileSpawnPosition.transform.position.x, _weapon.projectileSpawnPosition.transform.position.y, 0f);
            Quaternion rot = _weapon.rot;
            GameObject obj = Instantiate(_weapon.projectile, pos, rot) as GameObject;
            projectileController projectile = obj.GetComponent<projectileController>();
            // The velocity comes from the most recent OnAttack, so it matches the sprite and
            // rotation chosen there.
            projectile.velocity = _weapon.current_speed_projectile;
            yield return new WaitForSeconds(_weapon.timeBeforeNextAttack);
            isAttacking = false;
        }
    }

    /// <summary>
    /// Dead is terminal, and requests for the current state are ignored, so repeated attack
    /// requests do not restart firing. The old state is stored in _previousState before the new one
    /// takes effect.
    /// </summary>
    public virtual void OnStateChange(CharacterStates newState)
    {
        if (_currentState == CharacterStates.dead)
        {
            return;
        }
        else if (newState == _currentState)
        {
            return;
        }

        switch (newState)
        {
            case CharacterStates.idle:
                break;
            case CharacterStates.hit:
                break;
            case CharacterStates.attack:

                // Aiming before firing means the first shot uses the player's current direction
                // rather than the aim left from an earlier attack.
                OnAttack();

                if (!isAttacking)
                {
                    StartCoroutine("attack");
                }
                break;
            case CharacterStates.dead:

                // The coroutine is stopped by the same string name it was started with. Disabling
                // the collider stops it from taking part in further contacts.
                StopCoroutine("attack");
                GetComponent<BoxCollider2D>().enabled = false;
                break;
        }

        _previousState = _currentState;
        _currentState = newState;
    }


    /// <summary>
    /// Deactivation stops the coroutine, which can leave isAttacking stale and block a restart, so
    /// OnEnable clears it and re-rolls the weapon timing.
    /// </summary>
    public void OnEnable()
    {
        isAttacking = false;
        SetWeapon();
    }
    public void OnDisable()
    {
        isAttacking = false;
    }

    /// <summary>
    /// Returns this component so that IDamage callers can reach the behaviour behind the interface.
    /// </summary>
    public MonoBehaviour getGO()
    {
        return this;
    }

    public bool IsDead()
    {
        return (_currentState == CharacterStates.dead);
    }

}
