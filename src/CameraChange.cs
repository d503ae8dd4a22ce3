/*
 * Each click swaps which of cameras A and B is enabled and toggles the underwater flag.
 */
using UnityEngine;

public class CameraChange : MonoBehaviour {

	private bool state	= true;
	
	public void OnClick () {
		CameraOperator.main.camA.enabled = state;
		state = !state;
		CameraOperator.main.camB.enabled = state;
		Enviroment.main.underWater = !Enviroment.main.underWater;
	}
}
