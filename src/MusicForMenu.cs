/*
 * Holds one inspector-assigned clip, menuMusic, for other scripts; nothing here plays it.
 */
using UnityEngine;

public class MusicForMenu : MonoBehaviour
{
    public AudioClip menuMusic;
}
