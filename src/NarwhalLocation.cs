/*
 * Marks each placed object's position with an icon in the editor scene view.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NarwhalLocation : MonoBehaviour
{
	public virtual void  OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "narwhal.png");
	}

	public void Main()
	{
	}
}
