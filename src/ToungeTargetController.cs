/*
 * Drives the tongue target object. TouchMgr reparents it to tapped ground and toggles drag mode.
 * While dragging, it is pulled toward the player each LateUpdate at zero scale, and rigidbody mass
 * and spring are swapped with the mode.
 */
using System;
using UnityEngine;

[Serializable]
public class ToungeTargetController : MonoBehaviour
{
	private Transform thePlayer;

	public bool isDragging;

	public float spring;

	public void Start()
	{
		thePlayer = GameObject.FindGameObjectWithTag("Player").transform;
	}

	public void LateUpdate()
	{
		if (isDragging)
		{
			// Moves 10 × deltaTime of the remaining gap per frame, which is about 0.17 at 60 fps.
			base.transform.position = Vector3.Lerp(base.transform.position, thePlayer.position, Time.deltaTime * 10f);
			base.transform.localScale = new Vector3(0f, 0f, 0f);
		}
	}

	public void setNewParent(GameObject newParent)
	{
		base.transform.parent = newParent.transform;
		base.transform.localScale = new Vector3(0f, 0f, 0f);
	}

	public void setIsDragging(bool currentState)
	{
		if (currentState)
		{
			base.rigidbody.mass = 0.01f;
			spring = 0f;
			isDragging = true;
			return;
		}
		base.rigidbody.mass = 1f;
		spring = 2f;
		isDragging = false;
	}
}
