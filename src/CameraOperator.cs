/*
 * Follows the target each late update, turns the stand toward its travel direction with a small
 * dead zone, keeps a top-down camera on the helicopter's heading, and reports the enabled camera.
 */
using UnityEngine;

public class CameraOperator : MonoBehaviour {

	public static CameraOperator main ;

	public Transform target;
	public Transform stand;
	
	public Camera camA;
	public Camera camB;
	public Camera camD;
	private Camera currentCamera;

	private Quaternion rotation;
	private float delta;
	private float backlash 	= 2;
	
	void Awake(){
		main = this;
		currentCamera = camA;
	}

	void LateUpdate () {
		camD.transform.rotation = Quaternion.Euler(90,Helicopter.main.transform.rotation.eulerAngles.y+90, 0);
		transform.position = target.position;
		rotation = Quaternion.LookRotation(target.rigidbody.velocity + target.rotation * Vector3.right * 2);
		rotation = Quaternion.Euler(0 , rotation.eulerAngles.y, 0);
		delta = Quaternion.Angle(stand.rotation , rotation);
		// Within two degrees the stand stays put; beyond that it turns at ten degrees per second
		// for each degree of excess.
		if(delta > backlash) {
			stand.rotation = Quaternion.RotateTowards(stand.rotation, rotation, (delta-backlash) * 10 * Time.deltaTime);
		}
	}
	
	public Camera GetCurrentCamera () {
		if(!currentCamera.enabled){
			currentCamera = camA.enabled ? camA : camB;
		}
		return currentCamera;
	}
}
