using UnityEngine;
using System.Collections;

/// <summary>
/// The wizard's arena, switched on by the mountain trigger when the mountain breaks.
/// </summary>
[System.Serializable]
public class ArenaMountian : MonoBehaviour {

	/// <summary>
	/// The caller has already switched the arena on; this only plays its own animation, if it has
	/// one.
	/// </summary>
	public void setupArena () {
		if (animation) animation.Play();
	}
}
