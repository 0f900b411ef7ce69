/*
 * Contract for things that take integer damage, report death and expose their MonoBehaviour.
 */
using UnityEngine;

public interface IDamage
{
    void TakeDamage(int damage);
    bool IsDead();
    MonoBehaviour getGO();
}
