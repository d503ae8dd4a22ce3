using UnityEngine;

/// <summary>
/// Acts as a mission checkpoint that completes once the helicopter stays grounded inside a square
/// zone for operation_duration seconds. OnEnable names the task, gets a TargetLock marker showing
/// briefText and sets the mission timer. After four seconds of briefing, Update rechecks the
/// helicopter's position every 0.2 s while landing_duration grows each frame, resetting whenever a
/// check fails. On completion it clears forceFlag, which OnDisable passes to the marker's Off, and
/// sends NextStep to the current Mission.
/// </summary>
public class LandingZone : MonoBehaviour {

	public float zone_size = 1f;
	public float operation_duration = 5;
	public string briefText;
	public Color lockColor;
	public float timeToTask = -1;
	/// <summary>
	/// The huge start value keeps Update idle until OnEnable sets a real briefing end.
	/// </summary>
	float briefTime = 1000000000;

	bool landing = false;
	float landing_duration = 0;

	float update_delay = 0.2f;
	/// <summary>
	/// Starting far in the past lets the first position check run immediately.
	/// </summary>
	float last_update = -1000000000;
	Vector3 geoPosition;
	TargetLock targetLock;
	bool forceFlag = true;

	[ContextMenu("TMP")]
	public void TMP(){
		// Run from the context menu, this divides the zone's x and z by 3.
		Vector3 p = transform.position;
		p.x/=3;
		p.z/=3;
		transform.position = p;
	}

	void Start () {
	
	}

	void OnEnable(){

		if(!Missions.main)return;
		Missions.main.currentTask = "Checkpoint";

		targetLock = TargetLock.main.GetNewTargetLock(transform);


		briefTime = Time.time + 4;
		landing = false;
		landing_duration = 0;
		targetLock.SetMessage(briefText);
		targetLock.SetInfoState();
		targetLock.SetColor(lockColor);
		targetLock.SetInfoPosition(0.3f);


		if(Missions.main)Missions.main.SetTimer(timeToTask);
	}

	void OnDisable(){
		if(targetLock)
			targetLock.Off(forceFlag);
	}

	void OnDrawGizmos(){
		Gizmos.color = new Color(1,0.5f,0,0.3f);
		// Draws the zone as a zone_size square, one unit tall, above the position.
		Gizmos.DrawCube(transform.position+Vector3.up*0.5f,(Vector3.right + Vector3.forward)*zone_size + Vector3.up);
		Gizmos.color = new Color(1,0.5f,0,1);
		Gizmos.DrawWireCube(transform.position+Vector3.up*0.5f,(Vector3.right + Vector3.forward)*zone_size + Vector3.up);
	}

	// Update is called once per frame
	void Update () {

		if(briefTime > Time.time)return;
		
		if(landing){
			landing_duration+=Time.deltaTime;
			// For example, with duration 5 and 1.2 s grounded, ceil(3.8) gives "Wait 4 sec.".
			targetLock.SetMessage("Wait "+Mathf.CeilToInt(operation_duration-landing_duration) + " sec.");
			targetLock.SetInfoState();
		}else{
			landing_duration = 0;
			targetLock.SetFallowingState();
		}

		if(landing_duration >= operation_duration){
			ForceFlagOff();
			Mission.current.SendMessage("NextStep");
		}

		// Only the position check is throttled. Timing and messages update every frame.
		if(last_update + update_delay > Time.time)return;
		last_update = Time.time;

		if(Helicopter.main){
			geoPosition = Helicopter.main.transform.position;
			geoPosition.y = Helicopter.main.GetGnd();
			landing = false;

			// Any ground distance above 0 means the helicopter is not down.
			if(geoPosition.y > 0)return;

			// The zone is a square of side zone_size centred here. A size of 1 allows 0.5 either
			// way on x and z.
			if(Mathf.Abs(geoPosition.x - transform.position.x) > zone_size/2)return;
			if(Mathf.Abs(geoPosition.z - transform.position.z) > zone_size/2)return;

			landing = true;

		}

	}

	public void ForceFlagOn(){
		forceFlag = true;
	}

	public void ForceFlagOff(){
		forceFlag = false;
	}

}
