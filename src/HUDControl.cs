/*
 * Routes one UI control's events to HUDInput according to its type string. The RotorPower slider
 * is polled every frame. The TurnRight, TurnLeft and Fire buttons are held through pointer down
 * and up. EnginePower toggles the engine through OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HUDControl : MonoBehaviour,IPointerDownHandler, IPointerUpHandler {

	Slider slider;
	Button button;

	public string type;

	void Awake(){

		// Caches the component this type needs. Any other type string leaves both slider and
		// button null.
		switch(type){

		case "RotorPower":
			slider = GetComponent<Slider>();
			slider.value = 0;
			break;

		case "TurnRight":
			button = GetComponent<Button>();
			break;

		case "TurnLeft":
			button = GetComponent<Button>();
			break;

		case "Fire":
			button = GetComponent<Button>();
			break;
				
		}

	}

	public void OnClick(){
		switch(type){
		case "EnginePower":
			HUDInput.main.TurnEngine(!Helicopter.main.engine);
			break;
		}
	}

	void Update () {

		switch(type){

		case "RotorPower":
			// Pushing the slider value every frame keeps keyMap power matching the slider
			// continuously.
			HUDInput.main.SetPower(slider.value);
			break;
		}
	
	}
	
	/// <summary>
	/// A press sets a held value: side to +1 or -1, or fire to -1, which Helicopter.Update treats
	/// as firing. OnPointerUp sets the same key back to 0.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData){
		
		switch(type){
			
		case "TurnRight":
			HUDInput.main.SetSide(1);
			break;
			
		case "TurnLeft":
			HUDInput.main.SetSide(-1);
			break;
					
		case "Fire":
			HUDInput.main.SetFire(-1);
			break;
			
		}
		
	}
	
	public void OnPointerUp(PointerEventData eventData){
		
		switch(type){
			
		case "TurnRight":
			HUDInput.main.SetSide(0);
			break;
			
		case "TurnLeft":
			HUDInput.main.SetSide(0);
			break;

		case "Fire":
			HUDInput.main.SetFire(0);
			break;
			
		}
		
	}

}
