/*
 * Each LateUpdate, after Update has moved the target, copies the target's x and z onto this object
 * and pins its height at 0.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NarwhalSpring : MonoBehaviour
{
	public Transform target;

	public virtual void  LateUpdate()
	{
		Vector3 targPos = target.position;
		Vector3 newPosition = transform.position;
		newPosition.x = targPos.x;
		newPosition.z = targPos.z;
		newPosition.y = 0;
		transform.position = newPosition;
	}

	public void Main()
	{
	}
}
