/*
 * Gives UI controls a singleton that writes their values into Helicopter's keyMap and engine flag.
 */
using UnityEngine;

public class HUDInput : MonoBehaviour {

	public static HUDInput main;

	void Awake(){
		main = this;
	}

	public void SetPower(float v){
		Helicopter.main.keyMap["power"] = v;
	}

	public void SetSide(float v){
		Helicopter.main.keyMap["side"] = v;
	}

	public void SetFire(float f){
		Helicopter.main.keyMap["fire"] = f;
	}

	public void TurnEngine(bool b){
		Helicopter.main.engine = b;
	}


}
