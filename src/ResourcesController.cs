/*
 * Scene-independent store of sounds, button sprites and gameplay tuning values, assigned in the
 * Inspector and reached through _Instance. Awake keeps the first instance and carries it across
 * scene loads like the other managers.
 */
using UnityEngine;

public class ResourcesController : MonoBehaviour {

    private static ResourcesController _instance;

    public AudioClip playerJump;
    public AudioClip playerJumpLong;
    public AudioClip playerShooting;
    public AudioClip playerHit;
    public AudioClip playerDied;
    public AudioClip playerWon;
    public AudioClip reload;
    public AudioClip bullet_impact_player;
    public AudioClip bullet_impact_enemy;
    public AudioClip telepoprt;
    public AudioClip pickGift;
    public AudioClip pickCoin;
    public AudioClip pickPotion;
    public float enemySpeed;
    public float projectileSpeed;
    public AudioClip enemyFire;
    public AudioClip enemyDead;
    public AudioClip winEffect;
    public AudioClip count;
    public AudioClip music_1;

    //искусственный интеллект
    public float PlayerDamage;
    public int EnemyDamage;
    public int health_count;// количество здоровья
    public float time_before_fall;// время перед падением в пропасть
    public int venom_probability;// веростность падения яслушка
    public float timeBeforeNextAttack; // время до следующей атаки
    public float idleTime;//время прохладки

    public Sprite button_arrow_green;
    public Sprite button_arrow_red;
    public Sprite button_pause_green;
    public Sprite button_pause_red;
    public Sprite button_fire_green;
    public Sprite button_fire_red;

    /// <summary>
    /// Points for a mild enemy, returned by GetScoreFromEnemey.
    /// </summary>
    public int scoreMildEnemy;

    /// <summary>
    /// Every enemy type yields scoreMildEnemy, since the mild case and the fallback return the same
    /// value.
    /// </summary>
    public int GetScoreFromEnemey(MyEnemyController.EnemyType enemyType)
    {
        switch (enemyType)
        {
            case MyEnemyController.EnemyType.mild:
                return scoreMildEnemy;
        }
        return scoreMildEnemy;
    }

    /// <summary>
    /// Until Awake caches the instance, each call returns a fresh FindObjectOfType result.
    /// </summary>
    public static ResourcesController _Instance{

        get{

            if(_instance==null){

                return FindObjectOfType<ResourcesController>();
            }

            return _instance;
        }
    }

    
    void Awake(){

        // A duplicate destroys its own object, so the first instance's clips and values stay in
        // use.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
