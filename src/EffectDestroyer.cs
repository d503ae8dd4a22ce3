/*
 * Checks every frame and destroys its GameObject once the attached particle system is no longer
 * playing.
 */
using UnityEngine;

public class EffectDestroyer : MonoBehaviour {

	void Update () {
		if(!particleSystem.isPlaying) Destroy(gameObject);
	}
}
