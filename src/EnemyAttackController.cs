/*
 * Base attack hook; its Attack does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class EnemyAttackController : MonoBehaviour 
{

    public virtual void Attack()
    {
    }
}
