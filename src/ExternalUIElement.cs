/*
 * Switches the listed objects on and off together with this component.
 */
using UnityEngine;

public class ExternalUIElement : MonoBehaviour {

	public GameObject[] elements;
	
	void OnEnable(){
		foreach(GameObject o in elements){
			o.SetActive(true);
		}
	}
	
	void OnDisable(){
		foreach(GameObject o in elements){
			o.SetActive(false);
		}
	}
	
}
