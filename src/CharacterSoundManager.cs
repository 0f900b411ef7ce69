/*
 * Plays clips through one AudioSource on the same object. Single-play calls replace whatever is
 * playing. Loop calls start a looping clip only when the source is silent. Awake replaces any
 * inspector value with the sibling AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSoundManager : MonoBehaviour
{


    public AudioSource CharacterSource;


    void Awake()
    {
        CharacterSource = GetComponent<AudioSource>();
    }

    //Used to play single sound clips.
    public void PlaySingle(AudioClip clip)
    {
        // Loop is cleared so that a clip left looping by PlayLoop plays only once after this call.
        CharacterSource.loop = false;
        CharacterSource.clip = clip;

        //Play the clip.
        CharacterSource.Play();
    }

    public void PlaySingle(AudioClip clip, float volume)
    {
        //Set the clip to the clip passed in as a parameter.

        CharacterSource.volume = volume;
        CharacterSource.loop = false;
        CharacterSource.clip = clip;

        //Play the clip.
        CharacterSource.Play();
    }


    public void Stop()
    {
        CharacterSource.Stop();
    }

    public void PlayLoop(AudioClip clip)
    {
        // While anything plays, the new clip and volume are ignored until the current sound ends
        // or Stop is called.
        if (!CharacterSource.isPlaying)
        {
            CharacterSource.loop = true;
            CharacterSource.clip = clip;
            CharacterSource.Play();
        }
    }

    public void PlayLoop(AudioClip clip, float volume)
    {
        if (!CharacterSource.isPlaying)
        {
            CharacterSource.volume = volume;
            CharacterSource.loop = true;
            CharacterSource.clip = clip;
            CharacterSource.Play();
        }
    }

}
