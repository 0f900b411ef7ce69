/*
 * Animates heart icons in a UI list. DeleteHeath blinks one image into heart_off, and AddHeath
 * blinks one into heart_on. Each blink sets the target sprite first. It then flips the sprite away
 * and back twice in 0.15-second steps, ending on the target after 0.6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthsController : MonoBehaviour
{
    public List<Image> healths = new List<Image>();
    public int currentIndex;
    public GameObject effect;
    public Sprite heart_on;
    public Sprite heart_off;

    // Start is called before the first frame update
    void Start()
    {
        currentIndex = 0;
    }

    public void AddHeath(int index)
    {
        for (int i = 0; i < (SceneController.Instance._playerController.health_count); i++)
        {
            // One blink_on is started for each point of health_count, and all of them run at once
            // on the same image.
            StartCoroutine("blink_on", healths[index]);
        }

    }
    public void DeleteHeath(int index)
    {
        StartCoroutine("blink_off", healths[index]);
    }
    IEnumerator blink_off(Image img)
    {
        img.sprite = heart_off;
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(.15f);
            img.sprite = heart_on;
            yield return new WaitForSeconds(.15f);
            img.sprite = heart_off;
        }
    }
    IEnumerator blink_on(Image img)
    {
        img.sprite = heart_on;
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(.15f);
            img.sprite = heart_off;
            yield return new WaitForSeconds(.15f);
            img.sprite = heart_on;
        }
    }
}
