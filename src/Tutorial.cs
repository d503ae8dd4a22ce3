/*
 * Shows the child objects one by one as timed stages, each for six seconds in turn. The display is
 * rechecked every half second, and the sequence restarts from zero whenever the component is
 * enabled.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	
	private Transform[] stages;
	
	// Таймер для прогресси туториала
	private float timer;
	// Таймер для апдейта интерфейса
	private float updateTimer;
	
	void Awake() {

		if (stages != null) {
			return;
		}

		stages = new Transform[transform.childCount];
		for (int i = 0; i < stages.Length; i++) {
			stages[i] = transform.GetChild(i);
			stages[i].gameObject.SetActive(false);
		}
	}
	
	void Update () {
		timer += Time.deltaTime;
		if (updateTimer + 0.5f > Time.time) {
			return;
		}
		updateTimer = Time.time;
		for (int i = 0; i < stages.Length; i++) {
			// Clamp leaves timer unchanged only inside [6i, 6(i+1)], so timer 7 shows child 1
			// alone.
			stages[i].gameObject.SetActive(timer == Mathf.Clamp(timer, 6 * i, 6 * (i + 1)));
		}
	}
	
	void OnEnable() {
		timer = 0f;
		updateTimer = 0f;
	}
}
