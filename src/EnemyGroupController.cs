/*
 * Turns objects tagged "Enemy" and "MiniGame" on and off by their distance to
 * PlayerPosition.position, so only objects near the player stay active. Start puts the "Enemy"
 * objects in enemiesObjects and wraps each one as an IDamage in enemies. It appends the "MiniGame"
 * objects to bonusObjects, then starts ControlEnemies. That coroutine checks both lists every
 * delay seconds for as long as this component runs. Enemies are reached through getGO and are
 * skipped once IsDead is true; bonus objects are plain GameObjects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGroupController : MonoBehaviour
{
    public GameObject[] enemiesObjects;
    public List<GameObject> bonusObjects;

    public float enableDistance;
    public float disableDistance;

    public List<IDamage> enemies = new List<IDamage>();


    // Start is called before the first frame update
    private void Start()
    {
        // FindGameObjectsWithTag returns only active objects, so an enemy must be active when
        // Start runs to be managed here.
        enemiesObjects = GameObject.FindGameObjectsWithTag("Enemy");
        bonusObjects.AddRange(GameObject.FindGameObjectsWithTag("MiniGame"));

        MakeEnemiesList();
        // Started by name, with 0.1 seconds as the wait between passes.
        StartCoroutine("ControlEnemies", .1f);
    }

    public void MakeEnemiesList()
    {
        foreach (var e in enemiesObjects)
        {
            // An object without an IDamage component adds a null entry, which ControlEnemies
            // skips.
            enemies.Add(e.GetComponent<IDamage>());
        }
    }
    public void MakeBonusList()
    {
        foreach (var e in enemiesObjects)
        {
            enemies.Add(e.GetComponent<MyEnemyController>());
        }
    }

    IEnumerator ControlEnemies(float delay)
    {
        // The count is read once, so entries added after the coroutine starts are not visited.
        int enemyCount = enemies.Count;
        while (true)
        {
            yield return new WaitForSeconds(delay);
            // Squared distances avoid a square root. With enableDistance 10 and disableDistance
            // 15, an object 12 units away gives 144. That is above 100 and below 225, so the
            // object keeps whatever state it already has.
            for (int i = 0; i < enemyCount; i++)
            {
                IDamage e = enemies[i];
                if (e == null || e.IsDead() == true)
                    continue;
                MonoBehaviour activateGO = e.getGO();

                // A destroyed owner tests false here and is skipped.
                if (!activateGO) {
                    continue;
                }
                //enemies in range - enable
                if ((activateGO.transform.position - PlayerPosition.position).sqrMagnitude <= enableDistance * enableDistance && !activateGO.isActiveAndEnabled)
                {
                    activateGO.gameObject.SetActive(true);
                }
                //enemies out of range - disable
                if ((activateGO.transform.position - PlayerPosition.position).sqrMagnitude > disableDistance * disableDistance && activateGO.isActiveAndEnabled)
                {
                    activateGO.gameObject.SetActive(false);
                }
            }
            if (bonusObjects.Count > 0)
            {
                for (int i = 0; i < bonusObjects.Count; i++)
                {
                    // Bonus objects are tested with activeSelf, while enemies are tested through
                    // their component's isActiveAndEnabled.
                    GameObject e = bonusObjects[i];
                    if (e == null)
                        continue;

                    //enemies in range - enable
                    if ((e.transform.position - PlayerPosition.position).sqrMagnitude <= enableDistance * enableDistance && !e.activeSelf)
                    {
                        e.gameObject.SetActive(true);
                    }
                    //enemies out of range - disable
                    if ((e.transform.position - PlayerPosition.position).sqrMagnitude > disableDistance * disableDistance && e.activeSelf)
                    {
                        e.gameObject.SetActive(false);
                    }
                }
            }

        }
    }
}
