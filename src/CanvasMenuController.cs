/*
 * Handles menu buttons: it shows or hides the difficulty canvas and refreshes its text from
 * GameManager, and plays the menu sound before loading the level list, the loading scene or the
 * end scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasMenuController : MonoBehaviour
{

    public CanvasMenuController()
    {

    }

    public void ChangeLevelOfDifficucl()
    {
        Canvas levelsOfDifficulty = GameObject.FindGameObjectWithTag("DifficultLevel").GetComponent<Canvas>();
        Text txt = GameObject.FindGameObjectWithTag("DifficultLevelText").GetComponent<Text>();
        levelsOfDifficulty.enabled = true;
        txt.text = GameManager.Instance.SetTextForDifficultLevel();
    }

    public void SetDifficultLevel(int level)
    {
        // The int is cast straight to the enum, so it must match one of the
        // GameManager.LevelsOfDifficulty values.
        GameManager.Instance.currentLevelOfDDifficult = (GameManager.LevelsOfDifficulty)level;
        Canvas levelsOfDifficulty = GameObject.FindGameObjectWithTag("DifficultLevel").GetComponent<Canvas>();
        Text txt = GameObject.FindGameObjectWithTag("DifficultLevelText").GetComponent<Text>();
        // Hiding the canvas after a choice closes the picker that ChangeLevelOfDifficucl opened.
        levelsOfDifficulty.enabled = false;
        txt.text = GameManager.Instance.SetTextForDifficultLevel();
    }

    public void setExit()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("levels");
    }

    public void setReplay()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene("loading");
    }

    public void setNextLevel()
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        GameManager.Instance.level++;
        // The level is incremented first, so pressing next on level 8 (now 9) loads the end scene
        // instead of another level.
        if (GameManager.Instance.level <= 8)
        {
            SceneManager.LoadScene("loading");
        } else
        {
            SceneManager.LoadScene("endscene");
        }
    }
}
