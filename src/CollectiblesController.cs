/*
 * Represents a coin, goblet or potion pickup. Coins add their value to the scene's item total at
 * start. When the player touches the item, it scores or heals, plays its pickup sound and triggers
 * the "taken" animation, and it is destroyed two seconds later.
 */
using UnityEngine;

public class CollectiblesController : MonoBehaviour
{
    public bool IsTaken;
    public int value;
    public Collider2D _col;
    public Animator _anim;
    public PoolController.PoolTypeItem ItemEffectType;
    /// <summary>
    /// Hashed once when the object is created and reused by SetTrigger.
    /// </summary>
    private int takenID = Animator.StringToHash("taken");
    public enum ItemType
    {
        coin,
        goblet,
        potion
    };
    public ItemType itemType;
    // Use this for initialization
    void Start()
    {
        _col = this.GetComponent<Collider2D>();
        if (itemType == ItemType.coin)
            SceneController.Instance.totalItemsInScene += value;
    }
    public void ItemWasTaken()
    {

        switch (itemType)
        {
            case ItemType.coin:
            case ItemType.goblet:
                SceneController.Instance.AddScore(value);
                break;
            case ItemType.potion:
                // AddHealth(value) runs once per current health_count; for example, health_count 3
                // and value 1 give three calls.
                for (int i = 0; i < SceneController.Instance._playerController.health_count; i++)
                {
                    SceneController.Instance._playerController.AddHealth(value);
                }
                break;
            default:
                SceneController.Instance.AddScore(value);
                break;
        }
        PlaySound();
        _anim = GetComponent<Animator>();
        _anim.SetTrigger(takenID);
        Destroy(this.gameObject, 2f);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player") && !IsTaken)
        {

            // Set before scoring because the object lives on for two seconds, and later trigger
            // contacts must not count it again.
            IsTaken = true;
            ItemWasTaken();
        }
        else if (col.CompareTag("DeadZone"))
        {
            // Items that reach a DeadZone vanish at once, with no score or sound.
            Destroy(this.gameObject);
        }
    }
    private void PlaySound()
    {
        switch (itemType)
        {
            case ItemType.coin:
                SoundManager.Instance.PlayOneShot(ResourcesController._Instance.pickCoin);
                break;
            case ItemType.potion:
                SoundManager.Instance.PlayOneShot(ResourcesController._Instance.pickPotion);
                break;
            case ItemType.goblet:
                SoundManager.Instance.PlayOneShot(ResourcesController._Instance.pickGift);
                break;
        }
    }
}
