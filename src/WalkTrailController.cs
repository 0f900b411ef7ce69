/*
 * Spawns pooled walk effects at this object's position while the player is walking, and plays a
 * pooled jump effect when JumpTrailInstantiate is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkTrailController : MonoBehaviour
{
    public GameObject trail;
    public GameObject trail_jump;
    public MyPlayerController player;
    public float destroy_delay;
    public float spawn_delay;



    void Awake()
    {
        // Runs for the life of this component; the first pass runs inside Awake, so player must
        // already be assigned.
        StartCoroutine("SpawnParticle");
    }

    IEnumerator SpawnParticle()
    {
        while (true)
        {
            if(player.currentState == MyPlayerController.CharacterStates.walk)
            {
                PoolItem item = SceneController.Instance.EffectPool.GetWalkEffect();
                item.transform.position = transform.position;
                item.PlayEffect(destroy_delay);
            }

            // Checks once per spawn_delay seconds; a zero delay still yields one frame per pass,
            // so the loop never stalls the game.
            yield return new WaitForSeconds(spawn_delay);
        }
    }

    public void JumpTrailInstantiate()
    {
        PoolItem item = SceneController.Instance.EffectPool.GetJumpEffect();
        item.transform.position = transform.position;
        item.PlayEffect();
    }
}
