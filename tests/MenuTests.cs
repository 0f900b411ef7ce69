using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static string Text(UIInfo.ButtonType type)
    {
        foreach (var go in GameObject.FindGameObjectsWithTag("UI"))
            if (go.GetComponent<UIInfo>().buttonType == type) return go.GetComponentInChildren<Text>().text;
        return null;
    }

    [Fact]
    public void FirstStartLoadsTheSaveFillsTheTablesAndSetsTextsAndMusic()
    {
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

        Load("help");
        Assert.True(Scenes.game && Scenes.sound && Scenes.resources);
        Assert.Same(Scenes.game, GameManager.Instance);
    }
}
