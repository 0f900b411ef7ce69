/*
 * Runs the level-select screen. On Awake it calls SaveLoad.GetMaxLevel and then unlocks every
 * button up to one level past GameManager.Instance.max_level. Each unlocked button gets its
 * padlock image hidden and its star images tinted from the saved completion value. StartLevel
 * stores the chosen level on GameManager and loads the loading scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class levelController : MonoBehaviour
{
    public Color enableColor;
    public Color disableColor;

    public Color textColor_enable;
    public Color textColor_disable;

    public List<levelButton> levelButtons = new List<levelButton>();


    void Awake()
    {
        // This runs before CheckIfLevelIsOpened, which reads GameManager.Instance.max_level.
        SaveLoad.GetMaxLevel();
        CheckIfLevelIsOpened();
    }

    void Start()
    {
        advertController.ShowInterstitial();
    }

    public void StartLevel(int level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // Buttons are indexed from zero and levels from one, so level 3 reads levelButtons[2]. The
        // menu sound still plays for a locked level, which then does nothing else.
        if (!levelButtons[level - 1].levelIsOpened)
            return;
        
        GameManager.Instance.level = level;
        SceneManager.LoadScene("loading");
            
    }

    public void CheckIfLevelIsOpened()
    {
        foreach(levelButton l in levelButtons)
        {
            // Liberar próxima fase desbloqueada (a que for 1 a mais que a fase salva)
            if (l.level <= GameManager.Instance.max_level + 1)
                l.levelIsOpened = true;
            
            // The loop only ever sets this flag to true, so a button already marked open stays
            // open past the limit. Example: max_level 2 opens levels 1 to 3.
            if (l.levelIsOpened)
            {
                l.GetComponent<Button>().enabled = true;
                foreach (Transform t in l.gameObject.transform)
                {
                    if (t.CompareTag("Padlock"))
                        t.GetComponent<Image>().enabled = false;
                }

                // Pintar de preenchido com base na quantidade de estrelas salvas
                l.percent_of_complete = SaveLoad.LoadPercentOfLevel(l.level);
                // Values 1 to 3 tint that many star images. A value of 0, or any other value,
                // leaves the colours unchanged.
                switch (l.percent_of_complete)
                {
                    case 0:
                        break;
                    case 1:
                        l.images[0].GetComponent<Image>().color = enableColor;
                        break;
                    case 2:
                        l.images[0].GetComponent<Image>().color = enableColor;
                        l.images[1].GetComponent<Image>().color = enableColor;
                        break;
                    case 3:
                        l.images[0].GetComponent<Image>().color = enableColor;
                        l.images[1].GetComponent<Image>().color = enableColor;
                        l.images[2].GetComponent<Image>().color = enableColor;
                        break;
                }
            }
        }
    }
}
