/*
 * Simulates the player's helicopter as a singleton. FixedUpdate first computes flight statistics,
 * then drives rotor power, rotor speed and lift forces. Update turns stick and keyMap input into
 * yaw and tilt, with automatic leveling against drift. Other scripts write input into keyMap and
 * read the rounded statistics through the Get methods, and UpdateStats feeds LandingSand every
 * physics step. Health reaching zero through collisions, triggers or missile hits cuts the engine.
 */
using UnityEngine;
using System.Collections.Generic;

public class Helicopter : MonoBehaviour {

	public static Helicopter main;

	public Rotor rotor;
	public bool engine;
	public float power;
	[HideInInspector]
	public Dictionary <string,float> keyMap = new Dictionary<string, float>();
	public ParticleSystem flash;
	public Transform missil;
	public Transform missilSpawner;

	float lastShoot = 0;
	float rotorSpeed = 0;
	/// <summary>
	/// Reset at the start of every physics step, so only the first collision in a step deals
	/// damage.
	/// </summary>
	float bump = 0;
	float hspeed = 0;
	float speed = 0;
	float alt = 0;
	/// <summary>
	/// Holds 999 when the downward raycast finds nothing. Dashboard checks for this value.
	/// </summary>
	float gnd = 0;
	float gndF = 0;
	float mmts = 0;
	int missiles = 0;
	Vector3 lastPosition;
	Vector3 rotateInertion = Vector3.zero;
	Vector3 stabilVector;
	Quaternion stabilQuaternion;
	Vector3 force;
	RaycastHit hit = new RaycastHit();

	public AudioClip smallHit;
	public AudioClip largeHit;

	public float rotorInertion = 0.04f;
	public float maxPower = 130;
	public float midPower = 86;
	public float minPower = 80;
	public int maxMissiles = 12;
	public float fuelConsumption = 2.5f;
	public float maxHealth = 100;
	float health = 100;

	void Awake () {
		main = this;

	}

	void Start () {

		Application.targetFrameRate = 60;
		rigidbody.centerOfMass = new Vector3(-0.1f,-1,0);
		lastPosition = transform.position;
		keyMap.Add("roll",0);
		keyMap.Add("side",0);
		keyMap.Add("front",0);
		keyMap.Add("power",0);
		keyMap.Add("fire",0);

	}

	void OnEnable(){

		if(!Missions.main)return;

		// Returns early until Missions exists. Otherwise it restores full health and missiles and
		// stops both engine and rotor.
		if(Missions.main.GetMission() != 0)audio.Play();

		engine = false;
		power = 0;
		rigidbody.velocity = Vector3.zero;
		rotorSpeed = 0;
		rotor.gameObject.SetActive(true);
		rotateInertion = Vector3.zero;
		health = maxHealth;
		hspeed = 0;
		speed = 0;
		alt = 0;
		gnd = 0;
		mmts = 0;
		missiles = maxMissiles;
		lastShoot = 0;

	}

	public void Fire(){
		// Limits fire to one shot per 0.1 s. It raycasts 100 units along camB's view and sends
		// Damage to whatever it hits.
		if(lastShoot +0.1f > Time.time)return;
		lastShoot = Time.time;
		flash.Emit(1);
		if(
			Physics.Raycast(CameraOperator.main.camB.transform.position,CameraOperator.main.camB.transform.forward,out hit,100)
		){

			hit.transform.SendMessage("Damage",SendMessageOptions.DontRequireReceiver);
			Debug.Log(hit.transform.name);
		}
	}
	
	/// <summary>
	/// Each missile uses up one of missiles and starts with the helicopter's current velocity,
	/// tracking t for 6 s.
	/// </summary>
	public void EmitMissil(Transform t){

		if(missiles <= 0)return;
		missiles--;
		Transform ts = Instantiate(missil,missilSpawner.position,missilSpawner.rotation) as Transform;
		Missile missile = ts.GetComponent<Missile>();
		ts.localScale = Vector3.one * 0.036f;
		missile.target = t;
		missile.lifeTime = 6;
		ts.rigidbody.velocity = rigidbody.velocity;
	}

	void UpdateStats(){

		//Вертикальная скорость 
		hspeed 	 = (transform.position.y - lastPosition.y) / Time.fixedDeltaTime; //Метров в секунду
		// For example, rising 1 unit per second gives 1 × 6.85 × 3600 / 1000 = 24.66, which is
		// shown as 25.
		hspeed 	 = Mathf.Round(hspeed*6.85f*3600f/1000f);
		
		//Скорость
		speed 	 = 0;
		speed 	+= Mathf.Pow(transform.position.x - lastPosition.x,2); 
		speed 	+= Mathf.Pow(transform.position.z - lastPosition.z,2); 
		speed 	 = Mathf.Sqrt(speed);
		speed 	 = speed / Time.fixedDeltaTime; //Метров в секунду
		speed 	 = Mathf.Round(speed*6.85f*3600/1000);
		
		//Высота
		alt 	 = transform.position.y;
		alt 	 = Mathf.Round(alt*6.85f);
		alt 		 = Mathf.Max(0,alt);
		
		//Обороты несущего ротора
		mmts 	 = rotorSpeed;
		mmts 	 = Mathf.Round(mmts * 30);
		
		//Высота над орит
		Physics.Raycast(transform.position,-Vector3.up,out hit,9999);

		if(hit.transform){
			gndF = hit.distance;
			// For example, a hit 0.3 units below gives 0.3 × 6.85 - 1 = 1.055, which rounds to 1.
			gnd 	= Mathf.Round(gndF*6.85f - 1);
		}else{
			gnd = 999;
			gndF = 999;
		}

		lastPosition = transform.position;

		LandingSand.main.Set(gnd,mmts);
	}

	void FixedUpdate () {

		UpdateStats();

		bump = 0;

		if(health <= 0)engine = false;


		if(rotor.gameObject.activeSelf){

			if(engine){
				// Power moves toward the throttle target at 25 units per second with the default
				// rotorInertion. A throttle of 0.5 targets 105.
				power = Mathf.MoveTowards(power,Mathf.Lerp(minPower,maxPower,keyMap["power"]),1*Time.fixedDeltaTime/rotorInertion);
			}else{
				// With the engine off, power loses its own fraction each step, so it decays toward
				// 0 without reaching it.
				power-=power*Time.fixedDeltaTime;
			}

			// Lift points along the helicopter's up axis and scales with rotor speed and the
			// density curve at the current height.
			force = (transform.rotation*Vector3.up)*rotorSpeed * Enviroment.main.GetAirDensity(transform.position.y);

			// Near the ground, sideways lift is dropped so a tilted helicopter does not slide
			// along the surface.
			if(gnd <=0.5f){
				force.x = 0;
				force.z = 0;
			}

			rigidbody.AddForce(force);

			if(rigidbody.velocity.y<0){
				Vector3 velocity  = rigidbody.velocity;
				// A falling speed is multiplied by a factor that goes from 1 at minPower to -0.2
				// at maxPower. At power 105 the factor is 1 - 0.5 × 1.2 = 0.4.
				velocity.y *= Mathf.Lerp(1,-0.2f,Mathf.Clamp01((power - minPower)/(maxPower-minPower)));
				rigidbody.velocity = velocity;
			}

			// Alt is clamped to at least 0, so at alt 0 this adds an extra push of a third of
			// rotorSpeed.
			if(alt < 1){
				rigidbody.AddForce((transform.rotation*Vector3.up)*rotorSpeed*(1-alt)/3);
			}


		}else{
			engine = false;
		}

		// Rotor speed follows power while the engine runs and spins down toward 0 otherwise, using
		// the same rate limit as power.
		rotorSpeed = Mathf.MoveTowards(rotorSpeed, (engine)?power:0, Time.fixedDeltaTime/rotorInertion);
		
		if(!rotor.gameObject.activeSelf)rotorSpeed = 0;


		// The visible rotor spins at half the simulated speed.
		rotor.SetSpeed(rotorSpeed/2);

	}
	
	void Update () {


		// For example, rotorSpeed 80 gives volume 0.7 and pitch 0.7.
		audio.volume = Mathf.Clamp(rotorSpeed/100f,0.1f,0.7f);
		audio.pitch = Mathf.Clamp(rotorSpeed/100f-0.1f,0,1.2f);

		// Keeps only the y and w parts of the inverse rotation, so that horizontal velocity can be
		// expressed relative to the heading alone.
		stabilQuaternion = Quaternion.Inverse(transform.rotation);
		stabilQuaternion.x = 0;
		stabilQuaternion.z = 0;

		VirtualStick.StickData st = VirtualStick.main["Wheel"];

		keyMap["roll"] = Mathf.Clamp(st.x,-1,1);
		keyMap["front"] = Mathf.Clamp(st.y,-1,1);

		//Стабилизация по Roll Front

		//Выправление дифферента
		stabilVector =  new Vector3(rigidbody.velocity.x,0,rigidbody.velocity.z);
		// The drift vector is halved, reduced by stick deflection and limited to length 1. It is
		// then added to roll and subtracted from front, so the craft tilts against its drift. A
		// stick at 0.5 forward halves the leveling.
		stabilVector = stabilQuaternion * stabilVector;
		stabilVector*=0.5f; //посчитана как то так


		//А теперь можно и даже нужно уменьшить предыдущий вектор в случае когда игрок зажал ручку
		stabilVector*= 1-Mathf.Sqrt( keyMap["roll"]*keyMap["roll"] + keyMap["front"]*keyMap["front"] );

		//Полный дифферент не нужен. Он нужен только когда нужно, а тут на него влияет все что угодно
		stabilVector = Vector3.ClampMagnitude(stabilVector,1);

		//Выправление
		keyMap["roll"]+=stabilVector.z;
		keyMap["front"]-=stabilVector.x;
		
		
		// All steering is zeroed on the ground, without a rotor, under water or with no health
		// left.
		if(gnd <= 0.1f ||!rotor.gameObject.activeSelf|| Enviroment.main.underWater || health <= 0){
			keyMap["roll"] = 0;
			keyMap["side"] = 0;
			keyMap["front"] = 0;
		}		

		//Работа с вращением вертолета
		rotateInertion.y += ( keyMap["side"]*60 - rotateInertion.y)*Time.deltaTime;
		rotateInertion.x += ( -keyMap["roll"]*45 - rotateInertion.x)*Time.deltaTime*mmts/3000f;
		rotateInertion.z += ( -keyMap["front"]*60 - rotateInertion.z)*Time.deltaTime*mmts/3000f;

		//Работа с поворотом вокруг вертикальной оси
		transform.Rotate(0,rotateInertion.y * Time.deltaTime,0);

		//Работа с наклоном вертолета
		if(rotor.gameObject.activeSelf)
			transform.Rotate	(
				new Vector3	(
					Mathf.DeltaAngle(transform.rotation.eulerAngles.x,rotateInertion.x),
					0,
					Mathf.DeltaAngle(transform.rotation.eulerAngles.z,rotateInertion.z)) 
					* Mathf.Min(0.75f,Time.deltaTime * 60) * mmts/3000f * Mathf.Clamp01(gndF));


		// The Fire HUD button holds fire at -1.
		if(keyMap["fire"] == -1){
			Fire();
		}
		
	}

	void OnCollisionEnter(Collision c){

		foreach(ContactPoint cp in c.contacts){
			// A rotor contact sends Crush to the rotor and ends handling, with no hull damage.
			// Once the rotor is inactive, FixedUpdate stops lift and the engine.
			if(cp.thisCollider.name == "Rotor"){
				cp.thisCollider.gameObject.SendMessage("Crush",SendMessageOptions.DontRequireReceiver);
				return;
			}
		}

		// Mission 0 takes no collision damage.
		if(Missions.main.GetMission() == 0)return;

		if(bump == 0){
			bump = c.relativeVelocity.magnitude;
			if(bump > 0.5f && bump < 2) MasterSound.Play(smallHit);
			if(bump >= 2) MasterSound.Play(largeHit);
			// Damage is the impact speed minus 2. A 5-unit impact plays largeHit and removes 3
			// health.
			bump -= 2;
			if(bump > 0){
				health -= bump;
			}
		}
	}

	void OnTriggerEnter(Collider c){
		// Entering any trigger sets health to zero.
		health = 0;
	}

	void MissileDamage(){
		health = 0;
		MasterSound.Play(largeHit);
	}

	public void SetPower(float p,bool force){
		// p runs from 0 to 1 and maps onto minPower..maxPower. force also snaps rotorSpeed to the
		// result.
		power = Mathf.Lerp(minPower,maxPower,p);
		if(force)rotorSpeed = power;
		Dashboard.main.SetPowerSlider(p);
	}

	public void SetEngine(bool e,bool force){
		
		engine = e;
		
		// Switching off with force sets power and rotorSpeed to minPower and the slider to 0. From
		// there, power decays and rotorSpeed winds down toward 0.
		if(force && !engine)
		SetPower(0,true);
		
	}
	
	public float GetHightSpeed(){
		return hspeed;
	}

	public float GetSpeed(){
		return speed;
	}

	public float GetHealth(){
		// Returns 1 at full health.
		return health/maxHealth;
	}

	public float GetAlt(){
		return alt;
	}

	public float GetGnd(){
		return gnd;
	}

	public float GetMomentums(){
		return mmts;
	}

	public int GetMissiles(){
		return missiles;
	}


}
