/*
 * Bursts a crate into particle effects when the player enters its trigger and then removes it;
 * each spawned effect collides with the Ground-tagged objects, found at start, that lie below it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrateController : MonoBehaviour
{
    public List<GameObject> effects;
    public bool open;
    public float delay_before_destroy;
    private GameObject[] collisions;
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player") && !open)
        {
            Open();
        }
    }
    void Start()
    {
        // Ground objects are gathered once, so ones created later are never used as collision
        // planes.
        collisions = GameObject.FindGameObjectsWithTag("Ground");
    }

    void Open()
    {
        foreach (var item in effects)
        {
            var temp = Instantiate(item, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.Euler(-90, 0, 0));
            for (int i = 0; i < collisions.Length; i++)
            {
                if (collisions[i].GetComponent<Transform>().position.y < temp.transform.position.y)
                {
                    temp.GetComponent<ParticleSystem>().collision.SetPlane(i, collisions[i].GetComponent<Transform>());
                }
            }

            // Each effect is removed after delay_before_destroy seconds, independently of the
            // crate.
            Destroy(temp, delay_before_destroy);
        }


        open = true;
        Destroy(this.gameObject);
    }
}
