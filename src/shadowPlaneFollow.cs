/*
 * Each frame casts a ray up to 10 units along target's local down and, on a hit, lays this plane
 * on the surface just above it. With no hit, the plane stays where it was.
 */
using UnityEngine;
using System;

[System.Serializable]
public class shadowPlaneFollow : MonoBehaviour
{
    public Transform target;


    public virtual void Update()
    {
        moveShadow();
    }

    public virtual void moveShadow()
    {
        RaycastHit hit;
        hit = default(RaycastHit);
        Vector3 down = target.TransformDirection(-Vector3.up);
        Vector3 forward = transform.forward;
        if (Physics.Raycast(target.position, down, out hit, 10))
        {
            // Removes forward's part along the normal, so the plane keeps its heading while lying
            // flat on slopes.
            Vector3 projectedVector = forward - Vector3.Dot(forward, hit.normal) * hit.normal;
            transform.rotation = Quaternion.LookRotation(projectedVector, hit.normal);
            transform.position = hit.point;
            float newY = transform.position.y + 0.01f;
            Vector3 tempVec = transform.position;
            tempVec.y = newY;
            transform.position = tempVec;
        }
    }

    public virtual void Main()
    {
    }
}
