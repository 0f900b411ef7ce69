/*
 * Drives a one-way platform that can fall. Its trigger lets the player pass up from below by
 * disabling col, and makes col solid when the player enters from above. A falling platform then
 * turns dynamic after ResourcesController's time_before_fall. While the player touches the solid
 * collider, the player is parented to the platform and both gravity scales change; leaving
 * restores them. Entering a "DeadZone" trigger destroys the platform.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour
{
   
    public enum PlatformType
    {
        simple,
        falling
    }

    private Rigidbody2D rigid;

    public PlatformType _currentType = PlatformType.falling;
    public Collider2D col;
    public float delay;
    public float gravityScale;
    // Start is called before the first frame update
    void Start()
    {

        col.enabled = true;
        rigid = GetComponent<Rigidbody2D>();
        // Replaces any delay set in the inspector.
        delay = ResourcesController._Instance.time_before_fall;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<MyPlayerController>())
        {
            // A player at (0, 2) over a platform at (0, 0) gives (0, 1). With y above zero the
            // platform turns solid; from below, y is negative and col is switched off.
            var dir = (PlayerPosition.position - gameObject.transform.position).normalized;
            if (dir.y > 0)
            {
                switch (_currentType)
                {
                    case PlatformType.simple:
                        break;
                    case PlatformType.falling:
                        // Each entry from above schedules another Falling call.
                        Invoke("Falling", delay);
                        break;
                    default:
                        break;
                }
                col.enabled = true;
            }
            else
                col.enabled = false;
        }
        else if (other.CompareTag("DeadZone"))
        {
            Destroy(gameObject);
        }
    }


    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<MyPlayerController>())
        {
            col.enabled = false;
        }
    }

    void Falling()
    {
        rigid.bodyType = RigidbodyType2D.Dynamic;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.GetComponent<MyPlayerController>())
        {
            // Parenting makes the player move along with the platform.
            SceneController.Instance._playerController.transform.parent = transform;
            if (_currentType == PlatformType.falling)
            {
                SceneController.Instance._playerController._rigidbody.gravityScale = 2.5f;
                rigid.gravityScale = 0f;
            }
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.collider.GetComponent<MyPlayerController>())
        {
            SceneController.Instance._playerController.transform.parent = null;
            if (_currentType == PlatformType.falling)
            {
                SceneController.Instance._playerController._rigidbody.gravityScale = 5f;
                rigid.gravityScale = 5f;
            }
        }
    }

}
