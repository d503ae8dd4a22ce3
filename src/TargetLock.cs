using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance stays as the template; every other lock is a clone made by GetNewTargetLock.
/// </summary>
public class TargetLock : MonoBehaviour {

	public static TargetLock main;
	// Position on-screen
	private Vector3 position2D;
	// Target location (aircraft, people, ground spot)
	private Transform target;
	// How far is location displayed
	public float infoPosition;
	// Text
	public Text label;

	private RectTransform rect;
	private RectTransform parentRect;

	// Is lock small follow out of screen or big info panel poistioned outside of tracked object?
	private float infoState;
	private float infoStateTarget;

	private Vector3 positionInfo;
	private float offTime;

	public Image lockS;
	private Vector2 size;

	private string message = "Message";
 
	void OnEnable() {
		// The first lock enabled becomes the template that GetNewTargetLock clones.
		if (!main) {
			main = this;
		}
		rect = GetComponent<RectTransform>();
		size = rect.sizeDelta;
		parentRect = (RectTransform)rect.parent;
		positionInfo = new Vector3(0f, infoPosition, 0f);
		label.text = message;
		if (!target) {
			label.gameObject.SetActive(false);
		}
		offTime = 0f;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Only the template survives being disabled; a clone destroys itself, so hiding a clone ends
	/// it.
	/// </summary>
	void OnDisable() {
		if (main == this) {
			return;
		}
		Destroy(gameObject);
	}

	public void SetColor(Color color) {
		label.color = color;
		lockS.color = color;
	}

	// Only a lock with a target moves; the template has none.
	void LateUpdate () {

		// Shrinks the lock over offTime seconds, then hides it, which destroys a clone.
		if (offTime > 0) {
			offTime -= Time.deltaTime;
			rect.localScale = Vector3.one * offTime;
			if (offTime < 0) {
				gameObject.SetActive(false);
			}
		}
		if (!target) {
			return;
		}

		// Position
		if (infoState < 1f) {
			position2D = CameraOperator.main.GetCurrentCamera().WorldToScreenPoint(target.position);
			position2D.x -= Screen.width / 2;
			position2D.y -= Screen.height / 2;

			// Behind the camera the projection is mirrored; flipping it and pushing it far out
			// pins the lock to the screen edge.
			if (position2D.z < 0) {
				position2D.x *= -1f;
				position2D.y *= -1f;
				position2D *= 100f;
			}

			position2D.z = 0f;
			position2D = CropVector(position2D, Screen.width / 2, Screen.height / 2);
			position2D.x /= (Screen.width / 2);
			position2D.y /= (Screen.height / 2);
		}

		// info state target to next state
		if (infoState != infoStateTarget) {
			// Moving between following and the info panel takes one second.
			infoState = Mathf.MoveTowards(infoState, infoStateTarget, Time.deltaTime);
			position2D = Vector3.Lerp(position2D, positionInfo, infoState);
			rect.sizeDelta = Vector2.Lerp(Vector2.zero, size, infoState);
			label.fontSize = Mathf.RoundToInt(Mathf.Lerp(0f, 64f, infoState));
		}

		// To display space
		if (infoState < 1f) {
			position2D.x *= parentRect.rect.width / 2f;
			position2D.y *= parentRect.rect.height / 2f;
		} else {
			// At full info state the panel stays where it was last placed.
			return;
		}
		rect.localPosition = position2D;
	}

	public void SetMessage(string info) {
		message = info;
	}

	// Говорит о том что можно выдавать информацию
	public void SetInfoState() {
		infoStateTarget = 1f;
		if (label) {
			label.text = message;
		}
	}

	// Говорит о том что нужно следывать за объектом
	public void SetFallowingState() {
		infoStateTarget = 0f;
	}

	public void SetInfoPosition(float p) {
		infoPosition = p;
		positionInfo = new Vector3(0f, infoPosition, 0f);
	}

	public void Off(bool force) {
		// Ignored while a shutdown is already running.
		if (offTime != 0) {
			return;
		}
		infoStateTarget = 1f;
		offTime = 1f;
		if (force) {
			// A forced shutdown hides the lock on the next frame.
			offTime = 0.00001f;
		}
	}

	/// <summary>
	/// Scales both axes by one factor so the direction is kept; with a half screen of 400x300,
	/// (800, 150) becomes (400, 75).
	/// </summary>
	private Vector3 CropVector(Vector3 original, float xMax, float yMax) {
		return original * Mathf.Min(Mathf.Min(1, Mathf.Abs(xMax / original.x)), Mathf.Min(1, Mathf.Abs(yMax / original.y)));
	}

	public TargetLock GetNewTargetLock(Transform t) {
		TargetLock copyTargetLock = ((GameObject)Instantiate(gameObject, transform.position, transform.rotation)).GetComponent<TargetLock>();
		copyTargetLock.transform.parent = transform.parent;
		// The target is set before activation so that OnEnable sees it.
		copyTargetLock.target = t;
		copyTargetLock.gameObject.SetActive(true);
		// An OnEnable without a target hid the label: the template's, or the clone's own in Instantiate.
		copyTargetLock.label.gameObject.SetActive(true);
		return copyTargetLock;
	}
}
