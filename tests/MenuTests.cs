/*
 * Menu scene tests cover the main menu, help, level select, loading screen and ad calls. Saved
 * progress is written to PlayerPrefs before a scene is loaded, so the game reads it at scene
 * start. Texts are found through UI-tagged objects. FindGameObjectsWithTag returns active objects
 * in creation order, so index positions such as 0 and 5 stay stable for a given scene. Ad
 * behaviour is read from the static lists of AndroidAppodealClient, which the GameTest constructor
 * clears before each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Returns the child Text of the first active UI-tagged object whose UIInfo has the given
    /// button type, or null if none matches. Every UI-tagged object it meets must carry a UIInfo,
    /// because GetComponent gives null otherwise and the lookup throws.
    /// </summary>
    static string Text(UIInfo.ButtonType type)
    {
        foreach (var go in GameObject.FindGameObjectsWithTag("UI"))
            if (go.GetComponent<UIInfo>().buttonType == type) return go.GetComponentInChildren<Text>().text;
        return null;
    }

    [Fact]
    public void FirstStartLoadsTheSaveFillsTheTablesAndSetsTextsAndMusic()
    {
        // These saved values should come back on load: max_level 4, level 3, English (engLanguage
        // 1), and difficulty index 2, which is read as hard.
        PlayerPrefs.SetInt("max_level", 4);
        PlayerPrefs.SetInt("currentLevel", 3);
        PlayerPrefs.SetInt("engLanguage", 1);
        PlayerPrefs.SetInt("difficultLevel", 2);
        Load("MainMenu");

        Assert.Equal(4, Scenes.game.max_level);
        Assert.Equal(3, Scenes.game.level);
        Assert.Equal(GameManager.LevelsOfDifficulty.hard, Scenes.game.currentLevelOfDDifficult);
        Assert.Equal("New Game", Text(UIInfo.ButtonType.NewGame));
        Assert.Same(Scenes.game.mainThemeClip, Scenes.sound.musicSource.clip);
        Assert.True(Scenes.sound.musicSource.isPlaying);

        // After moving to help, the same GameManager, sound and resources objects must still be
        // alive. Scenes.game must also still be GameManager.Instance.
        Load("help");
        Assert.True(Scenes.game && Scenes.sound && Scenes.resources);
        Assert.Same(Scenes.game, GameManager.Instance);
    }
}

public class MenuButtonTests : GameTest
{
    static MainMenuController Menu(int maxLevel)
    {
        // A maxLevel of 0 or below writes no max_level key, which is how the tests set up a player
        // with no progress.
        if (maxLevel > 0) PlayerPrefs.SetInt("max_level", maxLevel);
        Load("MainMenu");
        return Scenes.menu;
    }

    [Fact]
    public void NewGameAsksWhenProgressExistsThenClearsItAndLoadsTheStory()
    {
        // With saved progress, New Game first asks for confirmation. After Yes the difficulty
        // canvas opens on the default, easy ("Легко"). Choosing index 2 sets hard, loads "story",
        // and deletes both max_level and the level_persent key.
        PlayerPrefs.SetInt("level_persent_2", 3);
        var menu = Menu(3);
        menu.PressNewGame("story");
        Assert.True(menu.newGameQuestion.enabled);
        menu.PressNoNewGame();
        Assert.False(menu.newGameQuestion.enabled);

        menu.PressNewGame("story");
        menu.PressYesNewGame("story");
        Assert.True(menu.levelOfDifficultyCanvas.enabled);
        Assert.Equal("Текущий уровень: Легко", menu.textOfCurrentLevelDifficult.text);

        menu.SetLevelOfDifficulty(2);
        Scenes.Step();
        Assert.Equal("story", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(GameManager.LevelsOfDifficulty.hard, Scenes.game.currentLevelOfDDifficult);
        Assert.Equal(0, Scenes.game.max_level);
        Assert.False(PlayerPrefs.HasKey("max_level") || PlayerPrefs.HasKey("level_persent_2"));
    }

    [Fact]
    public void NewGameWithoutProgressGoesStraightToDifficulty()
    {
        // Without a saved max_level, no question is asked and the difficulty canvas opens
        // directly.
        var menu = Menu(0);
        menu.PressNewGame("story");
        Assert.False(menu.newGameQuestion.enabled);
        Assert.True(menu.levelOfDifficultyCanvas.enabled);
    }

    [Fact]
    public void ContinueUnfreezesTimeAndLoadsTheScene()
    {
        var menu = Menu(2);
        // Time is frozen and the state set to Pause first, so that the test shows PressContinue
        // undoes both before it loads the scene.
        Time.timeScale = 0;
        Scenes.game.currentGameState = GameSates.Pause;
        menu.PressContinue("levels");
        Scenes.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameSates.Play, Scenes.game.currentGameState);
        Assert.Equal("levels", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HelpAndBackLoadTheirScenesWithTexts()
    {
        var menu = Menu(0);
        menu.PressHelp();
        Scenes.Step();
        Assert.Equal("Вперед", GameObject.FindGameObjectWithTag("UI").GetComponent<Text>().text);
        // The help scene's back button is reached through the first MenuSceneController found.
        Object.FindObjectsOfType<MenuSceneController>()[0].LoadScene("MainMenu");
        Scenes.Step();
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ExitAsksFirstAndTheBackKeyQuits()
    {
        var menu = Menu(0);
        Assert.False(menu.quitMenu.enabled);
        // Exit opens the quit menu first. No closes it without quitting. Yes only sets
        // Application.quitRequested, because the Quit here records the request and stops nothing.
        menu.PressExit();
        Assert.True(menu.quitMenu.enabled);
        menu.PressNo();
        Assert.False(menu.quitMenu.enabled || Application.quitRequested);
        menu.PressYes();
        Assert.True(Application.quitRequested);

        // The flag is reset so that the Escape check starts clean. Input.Release makes Escape
        // count as released during the next frame only, so one step is enough for the menu to
        // quit.
        Application.quitRequested = false;
        Input.Release(KeyCode.Escape);
        Scenes.Step();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SwitchingLanguageSavesItAndChangesLogoAndEveryText()
    {
        var menu = Menu(0);
        // The first switch goes from Russian to English. It saves 1, shows the English logo, and
        // translates the UI texts at positions 0 and 5.
        menu.SwitchLanguage();
        Assert.Equal(1, PlayerPrefs.GetInt("engLanguage"));
        Assert.Same(menu.engLogo, menu.mainLogo.sprite);
        Assert.Equal(new[] { "New Game", "Are you sure?" }, new[] { 0, 5 }.Select(i => GameObject.FindGameObjectsWithTag("UI")[i].GetComponentInChildren<Text>().text));

        menu.SwitchLanguage();
        Assert.Equal("Новая игра", GameObject.FindGameObjectsWithTag("UI")[0].GetComponentInChildren<Text>().text);
        // With the sprite cleared and the language back to Russian, CheckLogo sets the Russian
        // logo again.
        menu.mainLogo.sprite = null;
        menu.CheckLogo();
        Assert.Same(menu.rusLogo, menu.mainLogo.sprite);
    }

    [Fact]
    public void DifficultyCanvasShowsAndSetsTheLevel()
    {
        Load("levels");
        var canvas = GameObject.FindGameObjectWithTag("DifficultLevel").GetComponent<Canvas>();
        // engLanguage is set to 1 so the labels come out in English. The canvas opens showing the
        // current level, Easy; choosing 1 closes it and sets medium.
        Scenes.game.engLanguage = 1;
        Scenes.difficulty.ChangeLevelOfDifficucl();
        Assert.True(canvas.enabled);
        Assert.Equal("Current level: Easy", GameObject.FindGameObjectWithTag("DifficultLevelText").GetComponent<Text>().text);
        Scenes.difficulty.SetDifficultLevel(1);
        Assert.False(canvas.enabled);
        Assert.Equal(GameManager.LevelsOfDifficulty.medium, Scenes.game.currentLevelOfDDifficult);
        Assert.Equal("Current level: Medium", GameObject.FindGameObjectWithTag("DifficultLevelText").GetComponent<Text>().text);

        // 7 is outside the difficulty enum, and SetTextForDifficultLevel must then return an empty
        // string.
        Scenes.game.currentLevelOfDDifficult = (GameManager.LevelsOfDifficulty)7;
        Assert.Equal("", Scenes.game.SetTextForDifficultLevel());
    }

    [Fact]
    public void LevelSelectOpensOnePastTheSavedMaximumWithItsStars()
    {
        // A saved maximum of 2 opens levels 1 to 3. Only level 3's padlock is hidden, and level
        // 4's stays shown. The stars come from level_persent: 3 for level 1, 1 for level 2, and 0
        // for level 3, which has no key.
        PlayerPrefs.SetInt("max_level", 2);
        PlayerPrefs.SetInt("level_persent_1", 3);
        PlayerPrefs.SetInt("level_persent_2", 1);
        Load("levels");
        var buttons = Scenes.levels.levelButtons;
        Assert.Equal(new[] { 1, 2, 3 }, buttons.Where(b => b.levelIsOpened).Select(b => b.level));
        Assert.False(buttons[2].transform.Cast<Transform>().First(t => t.CompareTag("Padlock")).GetComponent<Image>().enabled);
        Assert.True(buttons[3].transform.Cast<Transform>().First(t => t.CompareTag("Padlock")).GetComponent<Image>().enabled);
        Assert.Equal(new[] { 3, 1, 0 }, buttons.Take(3).Select(b => b.images.Count(i => i.color == Scenes.levels.enableColor)));
        Assert.Equal("Уровень 3", buttons[2].GetComponentInChildren<Text>().text);

        // Level 4 is locked, so StartLevel(4) stays in "levels". StartLevel(3) stores the level
        // and goes through "loading".
        Scenes.levels.StartLevel(4);
        Scenes.Step();
        Assert.Equal("levels", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Scenes.levels.StartLevel(3);
        Scenes.Step();
        Assert.Equal(3, Scenes.game.level);
        Assert.Equal("loading", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadingShowsItsTextThenLoadsTheLevelAfterOneSecond()
    {
        Load("MainMenu");
        Scenes.game.level = 2;
        // Time is frozen before loading, yet the loading scene must still move on. It is still in
        // "loading" after 45 frames and in level "2" by frame 51.
        Time.timeScale = 0;
        Load("loading");
        Assert.Equal("Загрузка...", GameObject.FindGameObjectWithTag("UI").GetComponent<Text>().text);
        Scenes.Step(45);
        Assert.Equal("loading", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Scenes.Step(6);
        Assert.Equal("2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AdsInitialiseHideBannersInMenusAndShowTheInterstitialInLevelSelect()
    {
        Load("MainMenu");
        // Initialisation is asked for with the interstitial and banner flags combined by OR. The
        // banner is hidden in the main menu and the interstitial is shown on entering level
        // select.
        Assert.Equal(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | AppodealAds.Unity.Api.Appodeal.BANNER, AppodealAds.Unity.Android.AndroidAppodealClient.initialized);
        Assert.Contains(AppodealAds.Unity.Api.Appodeal.BANNER, AppodealAds.Unity.Android.AndroidAppodealClient.hidden);
        Load("levels");
        Assert.Contains(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL, AppodealAds.Unity.Android.AndroidAppodealClient.shown);
    }

    [Fact]
    public void WithAdsOffNothingIsInitialisedOrShown()
    {
        // Help is loaded first so that the GameManager exists. That lets ads be turned off before
        // the main menu and level select run their ad calls. Nothing may then be initialised or
        // shown.
        Load("help");
        Scenes.game.AdIsWorking = false;
        Load("MainMenu");
        Load("levels");
        Assert.Equal(0, AppodealAds.Unity.Android.AndroidAppodealClient.initialized);
        Assert.Empty(AppodealAds.Unity.Android.AndroidAppodealClient.shown);
    }
}
