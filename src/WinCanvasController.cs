/*
 * Drives the win screen by counting the collected-item percentage up one point every 0.07 seconds.
 * As the count passes 33, 66 and 99, it lights the matching coin image, spawns a particle burst at
 * it and plays the win sound. The canvas is bound to the main camera at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinCanvasController : MonoBehaviour
{
    public Color color_on;
    public Color color_off;

    public Text finalScore;
    public List<Image> coins = new List<Image>();
    public List<bool> coins_bool = new List<bool>();

    public ParticleSystem effect_1;


    void Start()
    {
        // Uses the main camera as the canvas camera so it renders and takes input against the
        // scene camera.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    IEnumerator addScoreOneByOne()
    {
        int final_value = 0;
        // indica o percentual de moedas pegas em porcentagem
        float percent = Mathf.Clamp(SceneController.Instance.Score / (float)SceneController.Instance.totalItemsInScene * 100 , 0, 100) ;

        // Example: Score 15 of totalItemsInScene 20 gives 75, so the loop runs 75 steps, ends at
        // 75 and lights the first two coins; the third needs a full 100.
        for (int i = 0; i < percent; i++)
        {
            // Verifica se áudio já finalizou para tocar novamente, batendo laço do For até alcançar o valor final
            if(!SoundManager.Instance.efxSource.isPlaying)
                SoundManager.Instance.efxSource.PlayOneShot(ResourcesController._Instance.count);
            yield return new WaitForSeconds(.07f);

            // The += inside Clamp raises final_value by one each step, and the clamp caps it at
            // 100.
            final_value = Mathf.Clamp(final_value += 1, 0, 100);
            // The coins_bool flags make each coin light and sound only once, so coins and
            // coins_bool each need at least three entries.
            if (final_value > 33 && !coins_bool[0])
            {
                coins_bool[0] = true;
                coins[0].color = color_on;
                WinEffect(0);
                SoundManager.Instance.efxSource.Stop();
                SoundManager.Instance.efxSource.PlayOneShot(ResourcesController._Instance.winEffect);
            }
            if(final_value > 66 && !coins_bool[1])
            {
                coins_bool[1] = true;
                coins[1].color = color_on;
                WinEffect(1);
                SoundManager.Instance.efxSource.Stop();
                SoundManager.Instance.PlaySingle(ResourcesController._Instance.winEffect);
            }
            if (final_value > 99 && !coins_bool[2])
            {
                coins_bool[2] = true;
                coins[2].color = color_on;
                WinEffect(2);
                SoundManager.Instance.efxSource.Stop();
                SoundManager.Instance.PlaySingle(ResourcesController._Instance.winEffect);
            }

            finalScore.text = final_value + " / 100 %";
        }
    }

    /// <summary>
    /// Spawns a copy of effect_1 at coin i, tilted -90 degrees on X and reset to unit scale.
    /// </summary>
    public void WinEffect(int i)
    {
        Vector3 pos = coins[i].transform.position;
        Quaternion rot = Quaternion.Euler(-90, 0, 0);
        ParticleSystem obj = Instantiate(effect_1, pos, rot) as ParticleSystem;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
