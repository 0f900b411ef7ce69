/*
 * Sets up each scene on start: it refreshes UI text, hides the ad banner when ads are active, and
 * picks music by scene type. Game scenes get the level music and other scenes get the main theme,
 * which is assigned to the music source.
 */
using UnityEngine;

public class SimpleScenecontroller : MonoBehaviour
{
    public SceneType sceneType = SceneType.game;
    void Start ()
    {
        GameManager.Instance.SetTextForUI();
        if (GameManager.Instance.AdIsWorking)
            advertController.HideBanner();

        SetMusic();
    }

    void SetMusic()
    {

        AudioClip clip = new AudioClip();

        switch (sceneType)
        {
            case SceneType.menu:
                clip = GameManager.Instance.mainThemeClip;
                SoundManager.Instance.musicSource.clip = clip;
                break;
            case SceneType.game:
                clip = ResourcesController._Instance.music_1;
                SoundManager.Instance.musicSource.clip = clip;

                break;

            default:
                clip = GameManager.Instance.mainThemeClip;
                SoundManager.Instance.musicSource.clip = clip;
                break;
        }

        // The clip was assigned just above, so this only checks whether music is playing and
        // switched on.
        if (SoundManager.Instance.musicSource.clip == clip && SoundManager.Instance.musicSource.isPlaying && SoundManager.Instance.MusicOn) return;

        SoundManager.Instance.CheckSoundSettings();
    }

    public enum SceneType { menu, game, loading}
}
