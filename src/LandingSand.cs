using UnityEngine;

/// <summary>
/// Scales the ground particle system's start colour and speed by curves. Helicopter drives it every
/// physics step with ground distance and rotor value.
/// </summary>
public class LandingSand : MonoBehaviour {

	public static LandingSand main;
	public Gradient colorTransmission;
	public AnimationCurve speedTransmission;

	Color color;
	float speed;
	float transmission;


	void Awake () {
		main = this;
		// The base values are stored once so that each Set scales from them rather than from the
		// last result.
		color = particleSystem.startColor;
		speed = particleSystem.startSpeed;
	}
	
	public void Set (float distance,float moments) {
		// Closeness under 30 and rotor value raise the level. Distance 10 with moments 2000 gives
		// 20 × 2000 / 100000 = 0.4, and distance 30 or more clamps to 0.
		transmission = (30f - distance)*moments;
		transmission/=100000f;
		transmission = Mathf.Clamp01(transmission);

		particleSystem.startColor = color*colorTransmission.Evaluate(transmission);
		particleSystem.startSpeed = speed*speedTransmission.Evaluate(transmission);
	}
}
