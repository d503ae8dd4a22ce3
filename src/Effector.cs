/*
 * Answers a Crush message by spawning the crush prefab under the same parent, playing a sound
 * through MasterSound and deactivating itself.
 */
using UnityEngine;

public class Effector : MonoBehaviour {

	public Transform crush;
	public AudioClip sound;

	void Crush () {

		if(crush){
			Transform ts = Instantiate(crush,transform.position,transform.rotation) as Transform;
			ts.parent = transform.parent;
		}

		if(sound){
			MasterSound.Play(sound);
		}

		gameObject.SetActive(false);

	}
	

}
