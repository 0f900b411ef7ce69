/*
 * Switches the colliders and animators of all child collectibles on or off together; once it has
 * been switched on, it ignores further calls.
 */
using UnityEngine;

public class CollectGroupController : MonoBehaviour
{
    public CollectiblesController[] collects;
    public bool visible;

    // Use this for initialization
    void Start()
    {
        collects = GetComponentsInChildren<CollectiblesController>();
    }

    public void setAnim(bool value)
    {
        if (visible)
            return;

        visible = value;
        for (int i = 0; i < collects.Length; i++)
        {
            // Children destroyed after pickup compare equal to null and are skipped.
            if (collects[i] != null)
            {
                collects[i].GetComponent<Collider2D>().enabled = value;
                collects[i].GetComponent<Animator>().enabled = value;
            }
        }
    }
}
