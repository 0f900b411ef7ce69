/*
 * In-level pause menu: setPause stops time and shows the pop-up canvas, whose buttons resume,
 * restart, return to the main menu or toggle music. It sets Time.timeScale directly rather than
 * through GameManager.OnStateChange, so each way out sets the scale back to 1 itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopUpMenuScript : MonoBehaviour {

    public Button btn_replay;
    public Button btn_contiue;
    public Button btn_exit;
    public Button btn_music;
    
    public Canvas popUpMenu;

    void Start()
    {
        btn_replay = btn_replay.GetComponent<Button>();
        btn_contiue = btn_contiue.GetComponent<Button>();
        btn_exit = btn_exit.GetComponent<Button>();
        popUpMenu = popUpMenu.GetComponent<Canvas>();
        popUpMenu.enabled = false;

        CheckMusicButton();
    }

    // обработка кнопок
    // кнопка паузы для отображения меню паузы
    public void setPause()
    {
        Time.timeScale = 0;
        popUpMenu.enabled = true;
        CheckMusicButton();

    }

    // кнопка продолжить
    public void setContinue()
    {
        Time.timeScale =1;
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        popUpMenu.enabled = false;
    }

    // выход в главное меню
    public void setExit()
    {
        Time.timeScale = 1;
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("MainMenu");
    }

    //перезагрузка уровня
    public void setReplay()
    {
        Time.timeScale = 1;
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // Reloads the scene named after the level number, for example scene 4 for level 4.
        SceneManager.LoadScene(GameManager.Instance.level.ToString());
    }

    //вкл./выкл. звук
    public void MusicOn()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // проверяем состояние и меняем состояние звука
        SoundManager.Instance.MusicOn = !SoundManager.Instance.MusicOn;
        // The new setting reaches the music source at once. SaveLoad.Save then writes it along
        // with level, language and difficulty.
        SoundManager.Instance.CheckSoundSettings();
        // сохранение
        SaveLoad.Save();
        CheckMusicButton();
    }

    // проверка состояния звука и вывод текста на кнопку вкл./выкл звук

    private void CheckMusicButton()
    {
        if (SoundManager.Instance.MusicOn)
        {
            // The label reuses the localized Music prefix from GameManager and appends ON or OFF,
            // so the dictionary must already hold the Music key.
            btn_music.GetComponentInChildren<Text>().text = (GameManager.Instance.rusLanguageButton[UIInfo.ButtonType.Music] + "ON");
        }
        else
        {
            btn_music.GetComponentInChildren<Text>().text = (GameManager.Instance.rusLanguageButton[UIInfo.ButtonType.Music] + "OFF");
        }
    }
} // class PopUpMenuScript : MonoBehaviour
