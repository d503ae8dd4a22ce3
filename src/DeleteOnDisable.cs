/*
 * Destroys its GameObject as soon as this component is disabled, so deactivating the object
 * removes it.
 */
using UnityEngine;

public class DeleteOnDisable : MonoBehaviour {

	void OnDisable () {
		Destroy(gameObject);
	}
}
