/*
 * Spins the object about its local up axis at 150 degrees per second, scaled by frame time.
 */
using UnityEngine;

[System.Serializable]
public class Spin360 : MonoBehaviour
{
	public virtual void Update() {
	    transform.Rotate(Vector3.up * Time.deltaTime * 150);
	}
}
