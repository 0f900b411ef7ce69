/*
 * Restores normal time scale, then after one second loads the scene named by GameManager's level
 * value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingScreen : MonoBehaviour {
    void Awake ()
    {
        GameManager.Instance.SetTextForUI();

        if (Time.timeScale != 1)
            Time.timeScale = 1;
        Invoke("loadNextlevel", 1);
    }

    public void loadNextlevel()
    {
        SceneManager.LoadScene(GameManager.Instance.level.ToString());
    }

}
