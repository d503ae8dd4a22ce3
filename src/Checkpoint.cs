/*
 * Mission step that waits four seconds after a brief, then tracks whether the helicopter stays
 * within a sphere and counts the time it spends there. Once that time exceeds the operation
 * duration, it tells the current mission to advance. Distance is rechecked every 0.2 seconds,
 * while the countdown on the target lock updates every frame.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	public string briefText;
	public float checkpoint_raduis = 1.0f;
	public Color lockColor;
	public float operation_duration = 5.0f;
	public float timeToTask	= -1.0f;
	/// <summary>
	/// This far-future default keeps Update idle unless OnEnable has run with Missions.main
	/// present.
	/// </summary>
	private float briefTime = 1000000000;
	private float update_delay = 0.2f;
	private bool inside		= false;
	private float inside_duration = 0.0f;
	private float last_update = -1000000000;
	private float distance = 1000000000;
	private TargetLock targetLock;
	/// <summary>
	/// Passed to the lock's Off on disable, and cleared on completion.
	/// </summary>
	private bool forceFlag = true;

	void OnEnable(){
		if(!Missions.main)return;
		Missions.main.currentTask = "Checkpoint";
		targetLock = TargetLock.main.GetNewTargetLock(transform);
		briefTime = Time.time+4;
		distance = 1000000000;
		inside = false;
		inside_duration = 0;
		targetLock.SetMessage(briefText);
		targetLock.SetInfoState();
		targetLock.SetColor(lockColor);
		targetLock.SetInfoPosition(0.3f);
		if(Missions.main)Missions.main.SetTimer(timeToTask);
	}
	
	void OnDisable(){
		if(targetLock)targetLock.Off(forceFlag);
	}
	
	/// <summary>
	/// Divides x and z by three and leaves the height unchanged.
	/// </summary>
	[ContextMenu("TMP")]
	public void TMP () {
		Vector3 pos = transform.position;
		pos.x/=3;
		pos.z/=3;
		transform.position = pos;
	}
	
	void OnDrawGizmos () {
		Gizmos.color = new Color(0,0.5f,1,0.3f);
		Gizmos.DrawSphere(transform.position, checkpoint_raduis);
		Gizmos.color = new Color(0,0.5f,1,1);
		Gizmos.DrawWireSphere(transform.position, checkpoint_raduis);
		Gizmos.DrawLine(transform.position-Vector3.right*checkpoint_raduis*0.1f,transform.position+Vector3.right*checkpoint_raduis*0.1f);
		Gizmos.DrawLine(transform.position-Vector3.up*checkpoint_raduis*0.1f,transform.position+Vector3.up*checkpoint_raduis*0.1f);
		Gizmos.DrawLine(transform.position-Vector3.forward*checkpoint_raduis*0.1f,transform.position+Vector3.forward*checkpoint_raduis*0.1f);
	}
	
	void Update () {
		if(briefTime > Time.time)return;
		if(inside){
			inside_duration += Time.deltaTime;
			// With a 5 s duration and 1.2 s inside, the lock shows "Wait 4 sec.".
			targetLock.SetMessage("Wait "+Mathf.CeilToInt(operation_duration-inside_duration) + " sec.");
			targetLock.SetInfoState();
			Debug.Log(distance);
		}else{
			// Leaving resets the timer, so the stay must be continuous.
			inside_duration = 0;
			
			targetLock.SetFallowingState();
		}
		
		if(inside_duration > operation_duration){
			Debug.Log("Checkpoint copleted ("+name+")");
			ForceFlagOff();
			Mission.current.SendMessage("NextStep");
		}

		
		if(last_update + update_delay > Time.time)return;
		last_update = Time.time;
		if(Helicopter.main){
			distance = 0;
			distance = (transform.position -Helicopter.main.transform.position).sqrMagnitude;
			distance-=checkpoint_raduis*checkpoint_raduis;
			// With radius 10 and the helicopter 6 away, 36 - 100 = -64, so it counts as inside.
			// Below radius 1 the test is inverted, and at exactly 1 both clauses pass.
			inside = distance <= 0f && checkpoint_raduis >= 1f;
			inside = inside || (distance >= 0f && checkpoint_raduis <= 1f);
		}
	}
	
	public void ForceFlagOn(){
		forceFlag = true;
	}
	public void ForceFlagOff(){
		forceFlag = false;
	}

}
