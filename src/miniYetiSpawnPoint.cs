/*
 * Spawns at most one enemy while the player is near. Every 0.3 s it measures the player's distance
 * to the live enemy, or to this point if there is none. Within spawnRange, with no enemy and a
 * zero count, it creates one. Out of range, it destroys the enemy and resets the count, which
 * re-arms the spawn.
 */
using UnityEngine;
using System;

[System.Serializable]
public class miniYetiSpawnPoint : MonoBehaviour
{
    public float spawnRange;
    public GameObject enemy;
    private Transform target;
    private GameObject currentEnemy;
    private bool outsideRange;
    private Vector3 distanceToPlayer;
    private int enemyCount;


    public miniYetiSpawnPoint()
    {
        spawnRange = 10f;
        outsideRange = true;
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "miniYeti.png");
    }

    public virtual void Start()
    {
        target = GameObject.FindWithTag("Player").transform;
        InvokeRepeating("checkDistance", 0.3f, 0.3f);
    }

    public virtual void checkDistance()
    {
        if (!currentEnemy)
            distanceToPlayer = transform.position - target.position;
        else
            distanceToPlayer = currentEnemy.transform.position - target.position;
        if (distanceToPlayer.magnitude >= spawnRange)
        {
            if (currentEnemy)
                Destroy(currentEnemy);
            enemyCount = 0;
        }
        else
        {
            // If the enemy is gone while the player is still in range, enemyCount is still 1, so
            // nothing respawns until the player leaves range.
            if (!currentEnemy && enemyCount == 0)
            {
                Vector3 spawnPos = transform.position;
                currentEnemy = Instantiate(enemy, spawnPos, transform.rotation) as GameObject;
                enemyCount = 1;
            }
            outsideRange = false;
        }
        outsideRange = true;
    }

    public virtual void Main()
    {
    }
}
