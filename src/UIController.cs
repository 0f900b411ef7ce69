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
        // fillAmount is clamped to 0 to 1, so health is read as a fraction and any value above 1
        // shows a full bar.
        healthUI.fillAmount = SceneController.Instance._playerController.health;
    }
}
