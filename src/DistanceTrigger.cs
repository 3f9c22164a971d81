/*
 * Shows or hides childInstance by distance to the Player-tagged object, checked every 0.3 seconds
 * from Start rather than every frame. With isSpawn set, the whole object is destroyed once the
 * player moves out of range.
 */
using System;
using UnityEngine;
[Serializable]
public class DistanceTrigger : MonoBehaviour
{
    public float spawnRange = 40.0f;
    public bool isSpawn;
    private Transform target;
    private bool outsideRange = true;
    private Vector3 distanceToPlayer;
    private bool isActive;
    public GameObject childInstance;
    public virtual void Start()
    {
        target = GameObject.FindWithTag("Player").transform;
        deActiveChildren();
        isActive = false;
        InvokeRepeating("checkDistance",0.3f,0.3f);
    }
    public virtual void checkDistance()
    {
        distanceToPlayer = this.transform.position - target.position;
        // With spawnRange 40, a player 40 or more units away counts as out of range.
        if(distanceToPlayer.magnitude >= spawnRange)
        {
            isActive = false;
            deActiveChildren();
            if(isSpawn)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // The flag makes activation happen only on entering range, while hiding repeats on
            // every out-of-range check.
            if(!isActive)
            {
                isActive = true;
                activeChildren();
            }
        }
    }
    public virtual void activeChildren()
    {
        childInstance.gameObject.SetActiveRecursively(true);
    }
    public virtual void deActiveChildren()
    {
        childInstance.gameObject.SetActiveRecursively(false);
    }
}
