using UnityEngine;

/// <summary>
/// Keeps the camera on the player; its own z stays, so the camera keeps its distance.
/// </summary>
public class CameraMove : MonoBehaviour
{
    void LateUpdate()
    {
        transform.position = new Vector3(PlayerPosition.position.x, PlayerPosition.position.y, transform.position.z);
    }
}
