/*
 * Static helpers that copy progress between GameManager fields and PlayerPrefs keys and pass sound
 * settings to SoundManager. Save and Load are the main pair, and ClearForNewGame wipes progress
 * for a new game. The per-level helpers store star counts and completion flags under keys built
 * from the level number.
 */
using UnityEngine;

public class SaveLoad : MonoBehaviour {
    //сохраняем необходимые переменные
    public static void Save()
    {
        PlayerPrefs.SetInt("currentLevel", GameManager.Instance.level);
        // max_level only ever rises: with 5 stored, saving level 3 keeps 5 and saving level 6
        // writes 6. currentLevel is always overwritten.
        if (PlayerPrefs.HasKey("max_level"))
        {
            if (PlayerPrefs.GetInt("max_level") < GameManager.Instance.level)
            {
                PlayerPrefs.SetInt("max_level",GameManager.Instance.level);
            }
        }
        else
            PlayerPrefs.SetInt("max_level", GameManager.Instance.level);

        SoundManager.Instance.SaveSettings();

        PlayerPrefs.SetInt("engLanguage", GameManager.Instance.engLanguage);
        PlayerPrefs.SetInt("difficultLevel", (int)GameManager.Instance.currentLevelOfDDifficult);
    }
    //загружаем необходимые переменные при первом запуске игрыы
    public static void Load()
    {
        // Missing keys give level 1, max_level 1 and language 0. A missing difficulty key leaves
        // the current enum value as it is.
        if (PlayerPrefs.HasKey("max_level"))
        {
            GameManager.Instance.max_level = PlayerPrefs.GetInt("max_level");
        }
        else
        {
            GameManager.Instance.max_level = 1;
        }

        if (PlayerPrefs.HasKey("currentLevel"))
        {
            GameManager.Instance.level = PlayerPrefs.GetInt("currentLevel");
        }
        else
        {
            GameManager.Instance.level = 1;
        }

        if (PlayerPrefs.HasKey("engLanguage"))
        {
            GameManager.Instance.engLanguage = PlayerPrefs.GetInt("engLanguage");
        }
        else
        {
            GameManager.Instance.engLanguage = 0;
        }

        if (PlayerPrefs.HasKey("difficultLevel"))
        {
            GameManager.Instance.currentLevelOfDDifficult = (GameManager.LevelsOfDifficulty)PlayerPrefs.GetInt("difficultLevel");
        }

        SoundManager.Instance.LoadSettings();
        SoundManager.Instance.CheckSoundSettings();
    }
    //reset для новой игры, сбрасываем сохранения
    public static void ClearForNewGame()
    {
        // Clears the star counts for levels 0 to 11. The in-memory levels become 0, whereas Load
        // would default them to 1.
        for (int i = 0; i < 12; i++)
        {
            PlayerPrefs.DeleteKey("level_persent_"+i);
        }
        PlayerPrefs.DeleteKey("max_level");
        GameManager.Instance.max_level = 0;
        PlayerPrefs.DeleteKey("currentLevel");
        GameManager.Instance.level = 0;
    }
    // загружем максимальный перейденный уровень
    public static void GetMaxLevel()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so this gives 0 after
        // ClearForNewGame.
        GameManager.Instance.max_level = PlayerPrefs.GetInt("max_level");
    }
    // сохраняем процент выполнения уровня
    public static void SavePercentOfLevel(int level, int percent)
    {
        // Stores whatever int is passed. SceneController passes the level's 0 to 3 star count.
        PlayerPrefs.SetInt("level_persent_" + level, percent);
    }
    // загрузка процента выполнения уровня
    public static int LoadPercentOfLevel(int level)
    {
        if (PlayerPrefs.HasKey("level_persent_" + level))
        {
            return PlayerPrefs.GetInt("level_persent_" + level);
        }
        else
        {
            return 0;
        }
    }

    public static void SaveLevel()
    {
        PlayerPrefs.SetInt("level"+ GameManager.Instance.level, 1);
    }

    public static void DeleLevel()
    {
        // Deletes the completion flags level1 to level10 written by SaveLevel.
        for (int i = 0; i < 10; i++)
            if (PlayerPrefs.HasKey("level"+(i+1)))
                PlayerPrefs.DeleteKey("level" + (i + 1));
    }

} // class SaveLoad
