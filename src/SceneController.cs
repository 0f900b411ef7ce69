/*
 * Per-level controller that tracks score, applies difficulty and resets player flags at level
 * start, and runs the end-of-level sequences. OnStateChange moves the level from playing to won or
 * failed. A win disables controls, makes the player invulnerable, rates and saves the level, then
 * counts the score on the win canvas. A loss waits, then shows the loss canvas and freezes time.
 * LevelIsWon hands over to GameManager.LoadingNextLevel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneController : MonoBehaviour
{

    // состояние уровня
    public enum levelState { levelWon, levelFailed, levelIsPlaying };

    // ссылка на контроллер уровней сложности 
    public LevelOfDifficultyContrller difficutController;
    // ссылка на контроллер жизней игрока
    public HealthsController heathController;
    // Контроллер врагов
    public EnemyGroupController enemyController;
    // контроллер эффектов для пулла
    public PoolController EffectPool;

    // pattern singleton
    private static SceneController instance = null;

    // собранные очики
    public int score;

    // текст для вывода очков
    public Text scoreText;

    //? - проигрыша и выигрыша
    public Canvas WinCanvas, LooseCanvas;

    // ссылка на UI кнопки
    public Canvas CanvasUI;

    // ссылка на ссылку на игрока
    public MyPlayerController _playerController;

    // ссылка на игрока
    public GameObject player;

    //текущее состояние уровня
    public levelState currentLevelState = levelState.levelIsPlaying;

    /// <summary>
    /// Setting Score always refreshes the on-screen text, so the counting coroutines update the UI
    /// at every step.
    /// </summary>
    public int Score
    {
        get
        {
            return score;
        }

        set
        {
            score = value;
            //обновляем UI
            UpdateUI();
        }
    }

    public static SceneController Instance
    {
        get
        {
            if (instance == null)
            {
                // если не задеплоллен singleton control
                return FindObjectOfType<SceneController>();
            }

            return instance;
        }
    }

    void Start()
    {
        // onStartLevel runs before heathController is looked up by tag, so this first call uses
        // the reference assigned on the component.
        onStartLevel();

        heathController = GameObject.FindGameObjectWithTag("heathController").GetComponent<HealthsController>();

        enemyController = GetComponent<EnemyGroupController>();

        EffectPool = GetComponent<PoolController>();
    }

    public void onStartLevel()
    {
        Time.timeScale = 1f;

        _playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<MyPlayerController>();

        scoreText.text = score.ToString();

        difficutController = GetComponent<LevelOfDifficultyContrller>();
        difficutController.SetLevelOfDifficulty(GameManager.Instance.currentLevelOfDDifficult);

        GameManager.Instance.InvisibleForEnemy = false;
        GameManager.Instance.Undying = false;

        for (int i = 0; i < heathController.healths.Count; i++)
        {
            heathController.healths[i].gameObject.SetActive(false);
        }

        SoundManager.Instance.PlayOneShot(ResourcesController._Instance.reload);
    }

    void Awake()
    {

        // Only the first controller in a scene registers, and return keeps a duplicate from
        // overwriting instance.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    // переключение состояний 
    public void OnStateChange(levelState newState)
    {

        if (newState == currentLevelState)
            return;

        switch (newState)
        {
            case levelState.levelIsPlaying:
                // старт игры

                break;
            case levelState.levelWon:

                //вызываем рекламу
                if (GameManager.Instance.AdIsWorking == true)
                    advertController.ShowBanner();

                CanvasUI.enabled = false;

                GameManager.Instance.InvisibleForEnemy = true;
                GameManager.Instance.Undying = true;

                SoundManager.Instance.musicSource.Stop();

                // Tagged buttons stop receiving raycasts, so they no longer take taps once the
                // level is won.
                GameObject[] buttons = GameObject.FindGameObjectsWithTag("Buttons");
                foreach (GameObject button in buttons)
                {
                    button.GetComponent<Image>().raycastTarget = false;
                }

                {
                    // Stars come from the share of totalItemsInScene collected: 20 of 30 gives
                    // 66.7 and 2 stars, 30 of 30 gives 3. With a total of 0, float division gives
                    // infinity (3 stars) for a positive score, or NaN (0 stars) for 0.
                    float per = ((float)score / totalItemsInScene) * 100;
                    int starsPerLevel = 0;
                    if (per >= 33)
                        starsPerLevel = 1;
                    if (per >= 66)
                        starsPerLevel = 2;
                    if (per >= 99)
                        starsPerLevel = 3;

                    SaveLoad.SavePercentOfLevel(GameManager.Instance.level, starsPerLevel);
                    SaveLoad.Save();

                }

                // считаем все очки
                GameObject.FindGameObjectWithTag("WinCanvas").GetComponent<WinCanvasController>().StartCoroutine("addScoreOneByOne", score);
                WinCanvas.enabled = true;
                break;
            case levelState.levelFailed:
                // выбираем состояние поражения
                StartCoroutine("LevelIsFailed");
                break;
        }

        currentLevelState = newState;
    }

    // таймер перед окончанием уровня
    public float timeBeforeLevelFaild;

    public int totalItemsInScene;

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay only passes while time runs. Time is frozen
    /// only after the loss canvas appears.
    /// </summary>
    public IEnumerator LevelIsFailed()
    {
        yield return new WaitForSeconds(timeBeforeLevelFaild);
        LooseCanvas.enabled = true;
        CanvasUI.enabled = false;
        //обращабием к  advertController на показ рекламы в случае проигрыша
        if (GameManager.Instance.AdIsWorking == true)
            advertController.ShowBanner();
        Time.timeScale = 0f;

    }

    // Переходим к сл уровню
    public void LevelIsWon()
    {
        GameManager.Instance.LoadingNextLevel();
    }

    // очки за уровень
    public void AddScore(int value)
    {
        //5 - первоначальное занчение
        int difScore = value - 5;
        // All but 5 points are added at once and the last 5 tick in one by one. A value of 20 adds
        // 15, then 1 five times; a value of 3 adds −2, then 5, ending 3 higher.
        Score += difScore;
        StartCoroutine("addScoreOneByOne", 5);
    }

    public void UpdateUI()
    {
        // The score string is used as the format string. It holds only digits, so the text shows
        // the plain number.
        scoreText.text = string.Format(Score.ToString(), 0);
    }

    // добавляем значения очков по одному до заданной суммы (value)
    IEnumerator addScoreOneByOne(int value)
    {
        // Each point waits at least 0.01 s of scaled time, so 5 points take at least 0.05 s and
        // stall while time is stopped.
        for (int i = 0; i < value; i++)
        {
            yield return new WaitForSeconds(0.01f);
            Score += 1;
        }
    }
    
}
