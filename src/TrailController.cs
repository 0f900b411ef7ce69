/*
 * While the object is enabled, a coroutine spawns a copy of the trail prefab at the position plus
 * offset every spawn_delay seconds. It spawns only while the MyEnemyController on the same object
 * is in its patrol state. Each copy is destroyed destroy_delay seconds after it appears.
 */
using UnityEngine;
using System.Collections;

public class TrailController : MonoBehaviour
{
    public GameObject trail;
    public GameObject trail_jump;
    public MyEnemyController enemy;
    public float destroy_delay;
    public float spawn_delay;
    public Vector3 offset;

    void Awake()
    {
        enemy = GetComponent<MyEnemyController>();
    }

    void OnEnable()
    {
        // The coroutine starts again on each enable, because deactivating the GameObject stops its
        // coroutines.
        StartCoroutine("SpawnParticle");
    }

    IEnumerator SpawnParticle()
    {
        while (true)
        {
            if (enemy._currentState == MyEnemyController.CharacterStates.patrol)
            {
                                GameObject obj = (GameObject)Instantiate(trail, transform.position + offset, Quaternion.Euler(-90, 0, 0));
                Destroy(obj, destroy_delay);
            }

            yield return new WaitForSeconds(spawn_delay);
        }
    }

    public void JumpTrailInstantiate()
    {
    }

}
