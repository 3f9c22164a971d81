using UnityEngine;
using System;

/// <summary>
/// The level's snowball spawner: a spawn point like the mini yeti's that spawns only while
/// isActive; the wizard switches the level's spawn points off.
/// </summary>
[System.Serializable]
public class SnowBall_SpawnPoint : miniYetiSpawnPoint
{
    public bool isActive = true;

    public override void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "snowBall-face");
    }

    public override void checkDistance()
    {
        if (isActive)
            base.checkDistance();
    }
}
