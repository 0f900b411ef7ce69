/*
 * Fills the health bar image in proportion to the player's health over health_count each time
 * UpdateUI is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public Image healthUI;

    void Start()
    {
    }


    public void UpdateUI()
    {
        healthUI.fillAmount = (float)SceneController.Instance._playerController.health / SceneController.Instance._playerController.health_count;
    }
}
