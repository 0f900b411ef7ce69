/*
 * Main menu button handlers. Each plays the menu click through SoundManager, then toggles one of
 * the menu canvases or loads a scene. A new game goes through PressNewGame, an optional
 * confirmation (PressYesNewGame), then the difficulty canvas. Its buttons call
 * SetLevelOfDifficulty, which wipes saved progress and loads the story scene. Language and logo
 * changes go through GameManager's dictionaries and SaveLoad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

    public Canvas quitMenu; // ссылка на UI для выхода
    public Canvas newGameQuestion; // ссылка UI для подтверждения новой игры
    public Canvas levelOfDifficultyCanvas;
    public Text textOfCurrentLevelDifficult;

    public Image mainLogo;// логотип для динамического изменения языка
    public Sprite rusLogo;
    public Sprite engLogo;

    void Start()
    {
        // Restores normal time in case the previous scene left it changed.
        if (Time.timeScale != 1)
            Time.timeScale = 1f;

        quitMenu = quitMenu.GetComponent<Canvas>();
        quitMenu.enabled = false;
    }

    public void CheckLogo()
    {
        mainLogo.sprite = (GameManager.Instance.engLanguage == 0) ? rusLogo : engLogo;
    }

    public void OnNewGame(string level)
    {
        // Order matters here. Switching to Play restores time if it was stopped, then
        // ClearForNewGame zeroes level and max_level and deletes their saved keys before the scene
        // loads.
        GameManager.Instance.OnStateChange(GameSates.Play);
        SaveLoad.ClearForNewGame();
        SceneManager.LoadScene(level);
    }

    // установка уровеня сложности
    public void SetLevelOfDifficulty(int level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // The int comes from the difficulty button: 0 easy, 1 medium, 2 hard. It stays in memory
        // until the next SaveLoad.Save stores it.
        GameManager.Instance.currentLevelOfDDifficult = (GameManager.LevelsOfDifficulty)level;
        //после установки стартуем игру
        OnNewGame("story");
    }

    public void PressNewGame(string level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);

        // Confirmation is asked only when progress is saved and max_level is above 0. Right after
        // ClearForNewGame both checks fail, so a fresh start goes straight to difficulty
        // selection.
        if (PlayerPrefs.HasKey("max_level") && GameManager.Instance.max_level > 0)
             
        {
            // вывод UI для подтверждения
            newGameQuestion.enabled = true;
        }
        else
        {
            // UI выбора сложности
            ShowLevelOfDifficultyCanvas(levelOfDifficultyCanvas, textOfCurrentLevelDifficult);
        }
    }

    // Далее обработчики кнопок Yes и No для новой игры
    public void PressYesNewGame(string level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        newGameQuestion.enabled = false;
        ShowLevelOfDifficultyCanvas(levelOfDifficultyCanvas, textOfCurrentLevelDifficult);// загрузка уровня выбора сложности
    }

    // отображение выбора сложности, вытащили метод неявно
    public void ShowLevelOfDifficultyCanvas(Canvas difficultCanvas, Text diffText)
    {
        // The label is refreshed each time, so it shows the difficulty GameManager currently
        // holds.
        diffText.text = GameManager.Instance.SetTextForDifficultLevel();
        difficultCanvas.enabled = true;
    }
    public void PressNoNewGame()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);

        newGameQuestion.enabled = false;
    } 

    // Обработчик кнопки продолжить
    public void PressContinue( string level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        GameManager.Instance.OnStateChange(GameSates.Play);
        SceneManager.LoadScene(level);
    }

    // обработка кнопи помощь
    public void PressHelp()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("help");
    }

    //Далее обработчики кнопок выхода из игры в меню
    public void PressExit()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);

        quitMenu.enabled = true;
    }

    public void PressYes()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);

        Application.Quit();        
    }

    public void PressNo()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);

        quitMenu.enabled = false;
    }

    // переключение языка
    public void SwitchLanguage()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // Flips between 0 and 1 and saves at once. The dictionaries are rebuilt before
        // SetTextForUI, which reads them to relabel every UI-tagged object.
        GameManager.Instance.engLanguage = (GameManager.Instance.engLanguage == 0) ? 1 : 0;
        SaveLoad.Save();
        mainLogo.sprite = (GameManager.Instance.engLanguage == 0) ? rusLogo : engLogo;
        GameManager.Instance.FillValueForLanguage();
        GameManager.Instance.SetTextForUI();
    }
} // class MainMenuController : MonoBehaviour
