/*
 * Applies a pickup's effect as soon as it spawns, then leaves it blinking until it is destroyed
 * after timeBeforeDestroy seconds. Coins and gems add item to the score and to the scene's item
 * total, while health passes item to the player's AddHealth.
 */
using UnityEngine;
using System.Collections;

public class SpawnCollectibleItem : MonoBehaviour
{
    public SpawnCollectiblesType itemType = SpawnCollectiblesType.coins;

    public float timeBeforeDestroy;
    public int item;

    SpriteRenderer _renderer;
    void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        ApplyItem();
        Destroy(gameObject, timeBeforeDestroy);
        StartCoroutine("blink");
    }

    void ApplyItem()
    {
        switch (itemType)
        {
            case SpawnCollectiblesType.coins:
                SceneController.Instance.AddScore(item);
                SceneController.Instance.totalItemsInScene += item;
                break;
            case SpawnCollectiblesType.health:
                SceneController.Instance._playerController.AddHealth(item);
                break;
            case SpawnCollectiblesType.gems:
                SceneController.Instance.AddScore(item);
                SceneController.Instance.totalItemsInScene += item;
                break;
        }
    }

    public IEnumerator blink()
    {
        // Each cycle takes 0.4 s, so 100 cycles last 40 s; destroying the object first ends the
        // coroutine.
        for (int i = 0; i < 100; i++)
        {
                _renderer.enabled = false;
            
            yield return new WaitForSeconds(.2f);
       
                _renderer.enabled = true;
            yield return new WaitForSeconds(.2f);
        }
    }

    public enum SpawnCollectiblesType { health, coins, gems}

}
