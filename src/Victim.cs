/*
 * Makes an object a mission target. On enable it resets its hit count and sets the current task.
 * It can attach an on-screen lock that shows its brief text for six seconds. If aggressive, it
 * fires homing missiles at the helicopter every five seconds while the helicopter is within 100
 * units and the HUD page is showing. When hits bring the count to zero, the current mission is
 * told to advance.
 */
using UnityEngine;
using System.Collections;

public class Victim : MonoBehaviour {

	// Здоровье
	public int health = 3;
	// На какое время дается задание
	public float timeToTask = -1f;

	// Текущее значение
	private int h;

	// Агрессивный ли обьект
	public bool agressive = false;

	// Летит ли ракета
	public bool missil = true;

	public string brefText;

	private MissileTargetLock targetLock;

	void OnEnable() {

		// h is refilled from health on every enable, so a re-enabled target starts fresh.
		h = health;

		Missions.main.currentTask = "Victim";

		// Запускаем застревабельный трек
		if (missil) {
			StartCoroutine("Bref");
		}

		// Если агрессивный то запускать цикл асинхронных действий
		if (agressive) {
			StartCoroutine("PVO");
		}
	}

	[ContextMenu("TMP")]
	public void TMP() {
		Vector3 pos = transform.position;
		pos.x /= 3;
		pos.z /= 3;
		transform.position = pos;
	}

	void OnDisable() {
		// Releases the lock that Bref created, when this object goes inactive.
		if (targetLock) {
			targetLock.Off(true);
		}
	}

	public void Damage() {
		// With health 3, the third call sends NextStep to the current mission.
		h--;
		if (h <= 0) {
			Mission.current.SendMessage("NextStep");
		}
	}

	//? Спорное решение
	public void MissileDamage() {
		// One missile hit ends the target outright, whatever health remains.
		h = 0;
		Mission.current.SendMessage("NextStep");
	}

	IEnumerator Bref() {
		// Without a lock template, neither the lock nor the task timer is set up.
		if (!MissileTargetLock.main) {
			yield break;
		}
		targetLock = MissileTargetLock.main.GetNewTargetLock(transform);
		targetLock.SetMessage(brefText);

		// Если есть ограничения то показывать таймер
		if (Missions.main) {
			Missions.main.SetTimer(timeToTask);
		}


		// Aggressive targets are tinted reddish and the others blue.
		targetLock.red = agressive ? new Color(1f, 0.3f, 0.3f, 1f) : new Color(0.3f, 0.6f, 1f, 1f);

		targetLock.SetInfoState();
		// The brief stays in info mode for six seconds, then the lock switches to following the
		// object.
		yield return new WaitForSeconds(6f);
		targetLock.SetFallowingState();
	}

	// Лупит по игроку
	IEnumerator PVO() {
		while (true) {
			// The loop stops for good once any page other than HUD is current. It restarts only on
			// the next enable.
			if (UIServer.main.GetCurrentPage() != "HUD") {
				yield break;
			}

			if (Vector3.Distance(transform.position, Helicopter.main.transform.position) < 100f) {
				Fire();
			}
			yield return new WaitForSeconds(5f);
		}
	}

	void Fire() {

		// Uses the helicopter's own missile prefab, spawned one unit above this object, scaled
		// down and set to home on the helicopter.
		Transform newMissil = (Transform)Instantiate(Helicopter.main.missil, transform.position + Vector3.up, Quaternion.Euler(-90f, 0f, 0f));
		newMissil.localScale = Vector3.one * 0.036f;
		Missile missileScript = newMissil.GetComponent<Missile>();
		missileScript.target = Helicopter.main.transform;
		missileScript.lifeTime = 5f;
		missileScript.arcade = true;
	}
}
