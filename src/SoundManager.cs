/*
 * Persistent audio singleton. efxSource plays menu and game effects and musicSource plays music.
 * The MusicOn flag is saved to PlayerPrefs and applied to the music source by CheckSoundSettings.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource efxSource;
    public AudioSource musicSource;
    public AudioSource effectSource; //outher like death,spawn etc

    private static SoundManager instance = null;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                return FindObjectOfType<SoundManager>();
            }

            return instance;
        }
    }

    public AudioClip menuSound;

    private bool musicOn;

    /// <summary>
    /// Setting MusicOn does not touch audio; callers follow it with CheckSoundSettings.
    /// </summary>
    public bool MusicOn
    {
        get
        {
            return musicOn;
        }

        set
        {
            musicOn = value;
        }
    }

    //основнвй метод для проигрывания одиночных эффектов
    public void PlaySingle(AudioClip clip)
    {
        // Replaces efxSource's clip and restarts it, cutting off the previous one, whereas
        // PlayOneShot lets clips overlap.
        efxSource.clip = clip;
        efxSource.Play();
    }

    public void PlayOneShot(AudioClip clip)
    {
        efxSource.PlayOneShot(clip);
    }

    void Awake()
    {
        // Duplicates destroy themselves so that the first instance's sources stay in use.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    // звуки при проигрыше
    public void PlayFailedLevel()
    { }
    //сохранение звука в PlayerPrefs
    public void SaveSettings()
    {
        PlayerPrefs.SetInt("MusicOn", (MusicOn == true) ? 1 : 0);
    }

    // Загрузка звука с PlayerPrefs
    public void LoadSettings()
    {
        // No saved key means music on, and any stored value other than 1 means off.
        if (PlayerPrefs.HasKey("MusicOn"))
        {
            var value = PlayerPrefs.GetInt("MusicOn");
            if (value == 1)
                MusicOn = true;
            else
                MusicOn = false;
        }
        else
        {
            MusicOn = true;
        }
        // проверяем наличие звука и запускем
        CheckSoundSettings();
    }

    //проверка звука по умолчанию
    public void CheckSoundSettings()
    {
        // Only musicSource is affected, so effect sounds still play while music is off.
        if (MusicOn)
        {
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }
}
