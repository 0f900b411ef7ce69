/*
 * Publishes this object's position in a static field, refreshed in LateUpdate after movement each
 * frame.
 */
using UnityEngine;

public class PlayerPosition : MonoBehaviour
{
    public static Vector3 position = Vector3.zero;
    // Use this for initialization
    void Start ()
    {
        position = this.transform.position;
    }
	
    void LateUpdate()
    {
        position = this.transform.position;
    }
}
