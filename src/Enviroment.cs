/*
 * Switches fog, camera clearing, sun colour and helicopter drag between the above-water and
 * under-water looks as the helicopter crosses waterLevel. It also supplies the air-density curve
 * that Helicopter uses for rotor lift. Start records the helicopter's normal drag so that
 * surfacing can restore it. Each switch runs only when the underWater flag disagrees with the
 * helicopter's height, so settings change once per crossing. OnDisable restores the above-water
 * fog and sun.
 */
using UnityEngine;

public class Enviroment : MonoBehaviour {

	public static Enviroment main;
	public float waterLevel = 11.87f;
	public AnimationCurve densityByHeight;
	[HideInInspector]public bool underWater = false;
	public float wFogDensity = 0.3f;
	public float nFogDensity = 0.002f;
	/// <summary>
	/// The components are written as 0-255 values and divided by 255 to get Unity's 0-1 colour
	/// range.
	/// </summary>
	public Color wFogColor = new Color(41,81,103,255)/255f;
	public Color nFogColor = new Color(206,238,255,255)/255f;
	public Color wBackgroundColor = new Color(45,87,103,255)/255f;
	public Gradient light;
	public Color sunLight = new Color(225,224,169,255)/255f;
	public Light sun;

	/// <summary>
	/// These are captured in Start and used as the base for the tenfold under-water drag and for
	/// the restore on surfacing.
	/// </summary>
	float defaultDrag;
	float defaultAngularDrag;

	void Awake(){
		main = this;
		RenderSettings.fog = true;
	}

	void OnDisable(){
		RenderSettings.fogDensity = nFogDensity;
		RenderSettings.fogColor = nFogColor;
		if(sun)sun.color = sunLight;
		underWater = false;
		}


	void OnEnable(){
		// With the flag set, the first Update that finds the helicopter above waterLevel runs the
		// surfacing branch and reapplies normal fog, skybox clearing and drag.
		underWater = true;
	}



	void Start () {
		defaultDrag = Helicopter.main.rigidbody.drag;
		defaultAngularDrag = Helicopter.main.rigidbody.angularDrag;
	}

	void Update () {
		// The flag is read once before the loop. The first camera flips underWater, so without
		// this snapshot the remaining cameras would not get the same transition.
		bool wasUnderWater = underWater;

		foreach(Camera c in Camera.allCameras){
			// Cameras on the NGUI layer keep their own clear settings.
			if(c.gameObject.layer == LayerMask.NameToLayer("NGUI"))continue;

			if(Helicopter.main.transform.position.y < waterLevel && !wasUnderWater){
				RenderSettings.fogDensity = wFogDensity;
				RenderSettings.fogColor = wFogColor;
				c.clearFlags = CameraClearFlags.SolidColor;
				c.backgroundColor = wBackgroundColor;
				// Under water, linear and angular drag become ten times their recorded defaults.
				Helicopter.main.rigidbody.drag = defaultDrag * 10;
				Helicopter.main.rigidbody.angularDrag = defaultAngularDrag * 10;

				underWater = true;
			}

			if(Helicopter.main.transform.position.y > waterLevel && wasUnderWater){
				RenderSettings.fogDensity = nFogDensity;
				RenderSettings.fogColor = nFogColor;
				c.clearFlags = CameraClearFlags.Skybox;
				c.backgroundColor = RenderSettings.fogColor;
				Helicopter.main.rigidbody.drag = defaultDrag;
				Helicopter.main.rigidbody.angularDrag = defaultAngularDrag;
				sun.color = sunLight;
				underWater = false;
			}
		}
		// The sun colour comes from the gradient at height divided by waterLevel. For example, y =
		// 5.935 with the default waterLevel samples the gradient at 0.5.
		if(underWater)sun.color = light.Evaluate(Helicopter.main.transform.position.y / waterLevel);
	
	}

	public float GetAirDensity(float h){
		return densityByHeight.Evaluate(h);
	}
}
