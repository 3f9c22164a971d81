using UnityEngine;
using System;

/// <summary>
/// Keeps at most one snowball alive per spawn point while the player stays within spawnRange.
/// Spawns only while isActive; the wizard switches the level's spawn points off.
/// </summary>
[System.Serializable]
public class SnowBall_SpawnPoint : MonoBehaviour
{
    public float spawnRange;
    public GameObject enemy;
    public bool isActive;
    private Transform target;
    private GameObject currentEnemy;
    private bool outsideRange;
    private Vector3 distanceToPlayer;
    private int enemyCount;


    public SnowBall_SpawnPoint()
    {
        spawnRange = 10f;
        isActive = true;
        outsideRange = true;
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "snowBall-face");
    }

    public virtual void Start()
    {
        target = GameObject.FindWithTag("Player").transform;
        // Polls every 0.3 s instead of every frame.
        InvokeRepeating("checkDistance", 0.3f, 0.3f);
    }

    public virtual void checkDistance()
    {
        if (!isActive)
            return;
        // Measures from the live snowball when there is one, so it is removed once it strays
        // spawnRange from the player.
        if (!(bool)currentEnemy)
            distanceToPlayer = transform.position - target.position;
        else
            distanceToPlayer = currentEnemy.transform.position - target.position;
        if (distanceToPlayer.magnitude >= spawnRange)
        {
            if ((bool)currentEnemy)
                Destroy(currentEnemy);
            // Resetting the count lets a new snowball spawn when the player comes back in range.
            enemyCount = 0;
        }
        else
        {
            // A snowball killed inside the range leaves the count at 1, so none respawns until the
            // player leaves and returns.
            if (!(bool)currentEnemy && enemyCount == 0)
            {
                Vector3 spawnPos = transform.position;
                currentEnemy = Instantiate(enemy, spawnPos, transform.rotation) as GameObject;
                enemyCount = 1;
            }
            outsideRange = false;
        }
        outsideRange = true;
    }
}
