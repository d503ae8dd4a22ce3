/*
 * On click, sends the named message to the target and ignores missing receivers.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour {

	public GameObject target;
	public string message;
	

	void OnClick () {
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
	
}
