/*
 * Persistent game-wide state and UI text that survive scene loads. Awake keeps one instance alive
 * across scenes. Start then sets the frame rate, lets SaveLoad fill level, max_level, engLanguage
 * and difficulty from PlayerPrefs, and builds the two string dictionaries for the loaded language.
 * Menu and scene scripts reach it through Instance to pause or resume, advance levels, relabel
 * tagged UI objects and read the difficulty label. SaveLoad reads and writes these public fields
 * directly, so they are the in-memory copy of saved progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    private static GameManager instance = null;

    /// <summary>
    /// Before Awake has set the cache, this falls back to FindObjectOfType without storing the
    /// result, so early callers still reach the scene's GameManager.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if(instance == null)
            {
                return FindObjectOfType<GameManager>();
            }

            return instance;
        }
    }

    public enum LevelsOfDifficulty { easy, medium, hard};
    public GameSates currentGameState = GameSates.Idle;
    public GameSates previousGameState = GameSates.Idle;
    /// <summary>
    /// Applied when a level starts and used for the difficulty label. SaveLoad stores it as its int
    /// value (0 easy, 1 medium, 2 hard).
    /// </summary>
    public LevelsOfDifficulty currentLevelOfDDifficult;        
    public int level; // уровень игрока
    /// <summary>
    /// LoadingNextLevel raises this only when the finished level was the newest one. The main menu
    /// treats a saved key together with a value above 0 as existing progress.
    /// </summary>
    public int max_level;// максимальный уровень
    /// <summary>
    /// SceneController clears both flags when a level starts and sets both when it is won.
    /// </summary>
    public bool InvisibleForEnemy = false; // неуязвимость для врагов 
    public bool Undying = false; // бессмертие
    /// <summary>
    /// Any value other than 0 selects the English strings in FillValueForLanguage and
    /// SetTextForDifficultLevel.
    /// </summary>
    public int engLanguage; // для выбора языка 0 - русский, 1-английский
    public bool AdIsWorking = false;
    // тема для главного меню
    public AudioClip mainThemeClip;
    /// <summary>
    /// Both dictionaries hold the strings of whichever language FillValueForLanguage built last. UI
    /// code indexes them by button or text type.
    /// </summary>
    public Dictionary<UIInfo.ButtonType, string> rusLanguageButton = new Dictionary<UIInfo.ButtonType, string>();
    public Dictionary<UIInfo.TextType, string> rusLanguageText = new Dictionary<UIInfo.TextType, string>();
    public int target;
    /// <summary>
    /// Filled by SetTextForUI with the objects it relabelled last time.
    /// </summary>
    public GameObject[] btns;

    void Start()
    {
        // vSync counting is turned off first because Unity ignores targetFrameRate while it is on.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = target;
        // Load must come before FillValueForLanguage, so that the dictionaries are built for the
        // saved language and not the default 0.
        SaveLoad.Load();
        GameManager.Instance.FillValueForLanguage();
    }

    void Awake()
    {
        // A second copy, such as one placed in a later scene, destroys its own object so that only
        // the first instance keeps the state.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Keeps this object across SceneManager.LoadScene calls, so progress fields and
        // dictionaries persist between the menu and missions.
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        OnStateChange(currentGameState);
    }

    /// <summary>
    /// Side effects happen only on a real change: Pause freezes time, Play restores it, and any
    /// other state is only recorded. Passing the current state does nothing.
    /// </summary>
    public void OnStateChange(GameSates newState)
    {
        if (newState == currentGameState)
            return;

        switch (newState)
        {
            case GameSates.Pause:
                OnGamePause();
                break;
            case GameSates.Play:
                OnGamePlay();
                break;
        }

        currentGameState = newState;
    }

    void OnGamePause()
    {
        Time.timeScale = 0;

    }

    void OnGamePlay()
    {
        // Only a full stop is undone. A time scale set to some other value elsewhere is left as it
        // is.
        if (Time.timeScale == 0)
            Time.timeScale = 1f;

    }
    // следующий уровень
    public void LoadingNextLevel()
    {
        // Audio is unpaused before leaving the scene so that the next scene does not start silent.
        if(AudioListener.pause == true)
            AudioListener.pause = false;

        // This runs before the increment, so the key written is for the level just finished:
        // finishing level 3 writes level3 = 1.
        SaveLoad.SaveLevel();

        // A replayed earlier level leaves max_level as it is.
        if (max_level <= level)
            max_level++;
        // With level 3 and max_level 3, both become 4. Replaying level 2 with max_level 4 leaves
        // max_level at 4 and moves level to 3.
        level++;
        // Saving after the increment makes currentLevel point at the next level, and max_level too
        // when that level is new.
        SaveLoad.Save();
        SceneManager.LoadScene("mission");
    }
    // создание вспомогательных словарей для переключения толка от языка
    public void FillValueForLanguage()
    {
        // Both dictionaries are cleared first because Dictionary.Add throws on an existing key, so
        // refilling after a language switch would otherwise fail.
        rusLanguageButton.Clear();
        rusLanguageText.Clear();

        // Both branches add the same button and text keys, so lookups in SetTextForUI and
        // PopUpMenuScript succeed in either language.
        if (engLanguage == 0)
        {
            rusLanguageButton.Add(UIInfo.ButtonType.NewGame, "Новая игра");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInMainMenu, "Продолжить");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInScene, "Продолжить");
            rusLanguageButton.Add(UIInfo.ButtonType.Help, "Помощь");            
            rusLanguageButton.Add(UIInfo.ButtonType.Levels, "Уровни");            
            rusLanguageButton.Add(UIInfo.ButtonType.Level, "Уровень");            
            rusLanguageButton.Add(UIInfo.ButtonType.Exit, "Выход");
            rusLanguageButton.Add(UIInfo.ButtonType.StartGame, "В путь!");
            rusLanguageButton.Add(UIInfo.ButtonType.Replay, "Переиграть");
            rusLanguageButton.Add(UIInfo.ButtonType.Music, "Музыка: ");
            rusLanguageButton.Add(UIInfo.ButtonType.SwitchLanguages, "to \"English\"");
            rusLanguageButton.Add(UIInfo.ButtonType.Easy, "Легко");
            rusLanguageButton.Add(UIInfo.ButtonType.Medium, "Нормально");
            rusLanguageButton.Add(UIInfo.ButtonType.Hard, "Трудно");
            rusLanguageButton.Add(UIInfo.ButtonType.ChangeLevelDifficult, "Сменить уровень сложности");
            rusLanguageText.Add(UIInfo.TextType.Loading, "Загрузка...");
            rusLanguageText.Add(UIInfo.TextType.StoryText, "Ааа, Махони, приветствую Вас, сэр! Готовы встряхнуться? Эти злобные клоны  не дают нам даже малейшей передышки. Мы искренне надеемся, что Вы поможете нам переломить ситуацию и перехватить стратегическую инициативу. Многие из наших ребят предупреждали этих научных батанов, что подобные эксперименты до добра не доведут! И вот теперь нам приходится расхлебывать эту кашу. Ну что же, сержант, Вам пора выдвигаться, задайте-ка как следует этим кровожадным выходцам из пробирки! Желаю удачи, сэр!");
            rusLanguageText.Add(UIInfo.TextType.EndText, "Поздравляем, сэр! \r\n\n  Задание выполнено полностью! Теперь можете передохнуть, сержант, благодаря Вам мы наступаем по всем фронтам!");
            rusLanguageText.Add(UIInfo.TextType.HelpForward, "Вперед");
            rusLanguageText.Add(UIInfo.TextType.HelpBack, "Назад");
            rusLanguageText.Add(UIInfo.TextType.HelpJump, "Прыжок");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack1, "Сменить оружие");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack2, "Стрелять");
            rusLanguageText.Add(UIInfo.TextType.HelpMenu, "Пауза/Меню/Вернуться в главное меню");
            rusLanguageText.Add(UIInfo.TextType.HelpWeapon, "Выбрать оружие");
            rusLanguageText.Add(UIInfo.TextType.LooseText, "Миссия провалена!");
            rusLanguageText.Add(UIInfo.TextType.WinText, "Миссия выполнена!");
            rusLanguageText.Add(UIInfo.TextType.Yes, "Да");
            rusLanguageText.Add(UIInfo.TextType.No, "Нет");
            rusLanguageText.Add(UIInfo.TextType.AreYouSure, "Вы уверены?");
            rusLanguageText.Add(UIInfo.TextType.QuestionAboutnewGame, "Игра начнется заново, Ваш прогресс будет удален. Вы уверены?");
            rusLanguageText.Add(UIInfo.TextType.RequestToAssess, "Если Вам понравилась игра, пожалуйста не забудьте оставить отзыв и поставить оценку на Google Play. Спасибо!");
        }
        else
        {
            rusLanguageButton.Add(UIInfo.ButtonType.NewGame, "New Game");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInMainMenu, "Continue");
            rusLanguageButton.Add(UIInfo.ButtonType.ContinueInScene, "Continue");
            rusLanguageButton.Add(UIInfo.ButtonType.Help, "Help");            
            rusLanguageButton.Add(UIInfo.ButtonType.Levels, "Levels");            
            rusLanguageButton.Add(UIInfo.ButtonType.Level, "Level");            
            rusLanguageButton.Add(UIInfo.ButtonType.Exit, "Exit");
            rusLanguageButton.Add(UIInfo.ButtonType.StartGame, "Go!");
            rusLanguageButton.Add(UIInfo.ButtonType.Replay, "Replay");
            rusLanguageButton.Add(UIInfo.ButtonType.Music, "Music: ");
            rusLanguageButton.Add(UIInfo.ButtonType.SwitchLanguages, "на \"Русский\"");
            rusLanguageButton.Add(UIInfo.ButtonType.Easy, "Easy");
            rusLanguageButton.Add(UIInfo.ButtonType.Medium, "Medium");
            rusLanguageButton.Add(UIInfo.ButtonType.Hard, "Hard");
            rusLanguageButton.Add(UIInfo.ButtonType.ChangeLevelDifficult, "Change level of difficulty");
            rusLanguageText.Add(UIInfo.TextType.Loading, "Loading...");
            rusLanguageText.Add(UIInfo.TextType.StoryText, "Hello there! Something strange is going in the jungle now! We think it might be interstellar invasion or something! You have to go there immediately and check what is going on. You are free to apply a weapon against our enemy! Do not waste time! Go and pacify those region as soon as you can!");
            rusLanguageText.Add(UIInfo.TextType.EndText, "Congratulations!!! \r\n\n You eliminated the intrusion and brought peace to this jungle region! Now people have nothing to fear here! You a real hero, bro!");
            rusLanguageText.Add(UIInfo.TextType.HelpForward, "Forward");
            rusLanguageText.Add(UIInfo.TextType.HelpBack, "Backward");
            rusLanguageText.Add(UIInfo.TextType.HelpJump, "Jump/\r\n\n2-Jump");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack1, "Change weapon");
            rusLanguageText.Add(UIInfo.TextType.HelpAttack2, "Fire");
            rusLanguageText.Add(UIInfo.TextType.HelpMenu, "Pause/Menu/Back to main menu");
            rusLanguageText.Add(UIInfo.TextType.LooseText, "Lavel failed!");
            rusLanguageText.Add(UIInfo.TextType.WinText, "Level complete!");
            rusLanguageText.Add(UIInfo.TextType.HelpWeapon, "Choose weapon");            
            rusLanguageText.Add(UIInfo.TextType.Yes, "Yes");
            rusLanguageText.Add(UIInfo.TextType.No, "No");
            rusLanguageText.Add(UIInfo.TextType.AreYouSure, "Are you sure?");
            rusLanguageText.Add(UIInfo.TextType.QuestionAboutnewGame, "Are you really want to start the new game, your progress will be deleted?");
            rusLanguageText.Add(UIInfo.TextType.RequestToAssess, "If you enjoyed this game, please don't forget to leave feedback and assess  this game!. Thank you! \r\n\n Sprites for this game were taken from https://opengameart.org (designed by PixelCrafter). Thank you for that!");
        }
        
    }
    // меняем текст для всех объектов с тегом для переключения языка
    public void SetTextForUI()
    {
        // Only objects tagged UI are relabelled, and each needs a UIInfo component. The
        // dictionaries must already be filled, because the indexer throws KeyNotFoundException for
        // a missing key.
        GameObject[] button = GameObject.FindGameObjectsWithTag("UI");
        btns = button;
        foreach (GameObject b in button)
        {
            UIInfo info = b.GetComponent<UIInfo>();
            switch (info.uitype)
            {
                case UIInfo.UItype.button:
                    // Level buttons append their own number: Level plus a levelButton.level of 4
                    // gives Level 4 in English.
                    if(info.buttonType == UIInfo.ButtonType.Level)
                        b.GetComponentInChildren<Text>().text = rusLanguageButton[info.buttonType] + " " + b.GetComponent<levelButton>().level.ToString();
                    else
                        b.GetComponentInChildren<Text>().text = rusLanguageButton[info.buttonType];
                    break;
                case UIInfo.UItype.text:
                    b.GetComponent<Text>().text = rusLanguageText[info.textType];
                    break;

            }
        }
    }
    //установка текста текущего уровня сложности
    public string SetTextForDifficultLevel()
    {
        // Picks the label from language and difficulty. An enum value outside the three cases,
        // such as one cast from an unexpected saved int, falls through to an empty string.
        if (engLanguage == 0) // если RU
        {
            switch (currentLevelOfDDifficult)
            {
                case LevelsOfDifficulty.easy:
                    return ("Текущий уровень: Легко");
                case LevelsOfDifficulty.medium:
                    return ("Текущий уровень: Нормально");
                case LevelsOfDifficulty.hard:
                    return ("Текущий уровень: Трудно");
            }
        }
        else // если ENG
        {
            switch (currentLevelOfDDifficult)
            {
                case LevelsOfDifficulty.easy:
                    return ("Current level: Easy");
                case LevelsOfDifficulty.medium:
                    return ("Current level: Medium");
                case LevelsOfDifficulty.hard:
                    return ("Current level: Hard");
            }
        }
        return string.Empty;
    }
}
