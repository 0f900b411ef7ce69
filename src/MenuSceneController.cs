/*
 * Plays SoundManager's menuSound on its effects source, then loads the named scene, which must be
 * in the build settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSceneController : MonoBehaviour
{
    public void LoadScene(string level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        SceneManager.LoadScene(level);
    }
}
