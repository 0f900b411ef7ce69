/*
 * Costs the player one health when the player enters the trigger.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour {
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<MyPlayerController>())
            SceneController.Instance._playerController.TakeDamage(1);
    }
}
