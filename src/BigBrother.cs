/*
 * Every two seconds, checks whether the helicopter has left an x/z box, shows the warning while it
 * is outside, and after five outside checks in a row fires a homing missile at it, ten missiles
 * per enable.
 */
using UnityEngine;

public class BigBrother : MonoBehaviour {
	
	private float delay	= 0;
	public GameObject warning;
	public Transform missile;
	public float xMin	= 0;
	public float xMax;
	public float zMin	= 0;
	public float zMax;
	private float missiles;
	private int count = 0;
	
	void OnEnable(){
		warning.SetActive(false);
		missiles = 10;
	}
	
	void Update () {
		delay	+= Time.deltaTime;
		if(delay < 2)return;
		delay	= 0;
		bool outside	= false;
		if(Helicopter.main.transform.position.x < xMin)outside = true;
		if(Helicopter.main.transform.position.x > xMax)outside = true;
		if(Helicopter.main.transform.position.z < zMin)outside = true;
		if(Helicopter.main.transform.position.z > zMax)outside = true;
		warning.SetActive(outside);
		if(outside){
			count++;
		}else{
			count = 0;
		}
		// Five checks two seconds apart means about ten seconds outside before the first missile.
		if(count < 5)return;
		if(missiles <= 0)return;
		missiles--;
		Vector3 spawnPos = Helicopter.main.transform.position ;
		spawnPos -= new Vector3(1500,1500,0);
		// Moves x and y ten percent toward 1500: an x of 500 becomes (500 - 1500) * 0.9 + 1500 =
		// 600.
		spawnPos *= 0.9f;
		spawnPos += new Vector3(1500,1500,0);
		spawnPos.z = 1000;
		Transform p = (Transform) Instantiate(missile, spawnPos, Quaternion.Euler(90, 0 ,0));
		p.localScale = Vector3.one * 0.036f;
		p.GetComponent<Missile>().target = Helicopter.main.transform;
	}
}
