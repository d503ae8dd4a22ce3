/*
 * Refreshes the cockpit text readouts from Helicopter and Missions about three times a second and
 * paints out-of-range values red. Helicopter.SetPower moves the power slider through
 * SetPowerSlider.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dashboard : MonoBehaviour {

	public static Dashboard main;
	public Text hspeed;
	public Text speed;
	public Text alt;
	public Text gnd;
	public Text mmts;
	public Text missiles;
	public Text timer;
	public Slider slider;
	float lastTime = 0;
	float value;

	void Awake(){
		main = this;
	}

	void Update () {

		// Throttles refreshes to one every 0.3 s of game time. For example, after a refresh at
		// 10.0 s, frames until 10.3 s return here.
		if(lastTime + 0.3f > Time.time)return;
		lastTime = Time.time;

		value = Helicopter.main.GetHightSpeed();
		hspeed.text = "HSPD\n" + value + "\nkmph";
		// Clamp gives back the value unchanged only inside -50..300, so any vertical speed outside
		// that range turns red.
		hspeed.color = (value == Mathf.Clamp(value,-50,300))?Color.white:Color.red;

		speed.text = "SPD\n" + Helicopter.main.GetSpeed() + "\nkmph";

		value = Helicopter.main.GetAlt();
		alt.text = "ALT\n" + value + "\nm";
		// Altitude is white only within 5..10000. At a reading of 3 the clamped value is 5, so the
		// check fails and the text is red.
		alt.color = (value == Mathf.Clamp(value,5,10000))?Color.white:Color.red;

		mmts.text = "MMTS\n" + Helicopter.main.GetMomentums() + "\nrpm";

		value = Helicopter.main.GetMissiles();
		
		missiles.text = "MISSILE\n" + value + "\n";

		if(Missions.main.IsItFreeMode()){
			timer.text =  "TIMER\n-\n";
			timer.color = Color.white;
		}else{
			timer.text =  "TIMER\n" +Missions.main.GetTimer() + "\n";
			timer.color = (!Missions.main.IsCriticalTime())?Color.white:Color.red;
		}

		// 999 is what Helicopter reports when its downward raycast hits nothing, so a dash is
		// shown instead of a number.
		if(Helicopter.main.GetGnd() == 999){
			gnd.text = "GND\n-\nm";
		}else{
			gnd.text = "GND\n" + Helicopter.main.GetGnd() + "\nm";
		}

	}

	public void SetPowerSlider(float v){
		slider.value = v;
	}

}
