/*
 * Shatters the brick into debris when an object with MyPlayerController hits it from below,
 * launching each piece and then removing the brick.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrickController : MonoBehaviour
{
    public List<Rigidbody2D> debries;
    public List<Vector2> velociies;
    public List<float> torques;
    public Vector3 offset;
    public bool IsTaken;
    public float velocityY;
    public Transform pivot;
    // Use this for initialization
    void Start()
    {
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.GetComponent<MyPlayerController>())
        {
            Vector3 distance = (PlayerPosition.position - pivot.position).normalized;
            // The direction runs from the pivot to PlayerPosition, so a negative y means that
            // point lies below the pivot.
            if (distance.y < 0)
            {
                this.IsTaken = true;
                breakObject();
            }
        }
    }
    void breakObject()
    {
        int debriesCount = debries.Count;
        // velociies and torques are read at the same index, so each needs at least as many entries
        // as debries.
        for (int i = 0; i < debriesCount; i++)
        {
            debries[i].gameObject.SetActive(true);
            debries[i].AddForce(velociies[i], ForceMode2D.Impulse);
            debries[i].AddTorque(torques[i], ForceMode2D.Impulse);
            debries[i].transform.parent = null;
            Destroy(debries[i].gameObject, 3.2f);
        }
        Destroy(this.gameObject);
    }
}
