/*
 * Turns an on-screen stick into axis values, stored in a static table keyed by ID, so any
 * instance's indexer can read any stick's latest data. Dragging turns the pointer into a local
 * point clamped to the stick radius, moves the thumb and republishes the data. Release starts an
 * easing back to centre. Off mobile, with both axis names set, a coroutine writes gamepad axes
 * into the same entry each frame while no drag is active. Both sources pass through a dead zone
 * and are rescaled to run from 0 at its edge to 1 at full deflection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class VirtualStick : UIBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IInitializePotentialDragHandler, IPointerUpHandler {

	public static VirtualStick main;

	public string ID;

	public string hwAsixX;
	public string hwAsixY;
	Vector2 hwCursor = new Vector2();

	/// <summary>
	/// Shared by all instances, and each stick writes only its own ID. The indexer throws for a key
	/// not yet written.
	/// </summary>
	private static Dictionary<string, StickData> sticksData = new Dictionary<string, StickData>();
	public StickData this[string key] {
		get {
			return sticksData[key];
		}
	}

	public Transform thumb;

	public float deadZone = 0.2f;
	public float strength = 3f;

	// Радиус сустава
	private float radius;

	private RectTransform rect;

	private Vector2 localCursor;

	public float x {
		get {
			return localCursor.x / radius;
		}
	}

	public float y {
		get {
			return localCursor.y / radius;
		}
	}

	private bool draged;

	/// <summary>
	/// One StickData object is reused by both getters, so a caller's reference sees every later
	/// update.
	/// </summary>
	StickData data = new StickData();
	Vector2 zero = Vector2.zero;
	public StickData GetStickData() {
		if (gameObject.activeSelf) {
			// With deadZone 0.2, a cursor at half the radius gives (0.5 - 0.2) / 0.8 = 0.375 along
			// its direction. A cursor at the rim gives 1.
			data.asix = localCursor.normalized * Mathf.Max(localCursor.magnitude / radius - deadZone, 0f) / (1f - deadZone);
			data.isPressed = draged;
		} else {
			data.asix = zero;
			data.isPressed = false;
		}
		return data;
	}

	public StickData GetStickDataFromGamepad() {

		hwCursor.x = Input.GetAxis(hwAsixX);
		hwCursor.y = Input.GetAxis(hwAsixY);

		data.asix = hwCursor.normalized * Mathf.Max(hwCursor.magnitude - deadZone, 0f) / (1f - deadZone);
		// Counts as pressed whenever either axis is non-zero, even inside the dead zone.
		data.isPressed = hwCursor.x != 0 || hwCursor.y != 0;

		return data;
	}

	void Awake() {
		main = this;
		rect = GetComponent<RectTransform>();
		// Half the rect width sets the radius, and x, y and the dead zone are all measured against
		// it.
		radius = rect.rect.width / 2f;
	}

	// Может считывать данные с внешних авходных устйроств
	IEnumerator ReadAsixFromGamepad() {
		while (true) {
			// While a pointer drags, touch owns the entry and gamepad values are not written.
			if (!draged) {
				if (sticksData.ContainsKey(ID)) {
					sticksData[ID] = GetStickDataFromGamepad();
				} else {
					sticksData.Add(ID, GetStickDataFromGamepad());
				}
			}
			yield return 0;
		}
	}

	void OnEnable () {
		localCursor = Vector2.zero;
		ThumbUpdate();

		// Считываем с гемпдада только на ПК
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && hwAsixX != string.Empty && hwAsixY != string.Empty) {
			StartCoroutine("ReadAsixFromGamepad");
		}
	}

	void OnDisable () {
		StopAllCoroutines();
	}

	public void OnBeginDrag(PointerEventData eventData) {
		draged = true;
		OnDrag(eventData);
	}

	public void OnEndDrag(PointerEventData eventData) {
		draged = false;
		StartCoroutine("Stabilization");
	}

	public void OnDrag(PointerEventData eventData) {
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out localCursor);
		ThumbUpdate();
	}

	public void OnInitializePotentialDrag(PointerEventData eventData) {
		// A press already counts as a drag start, so the thumb jumps to the pointer before any
		// movement.
		OnBeginDrag(eventData);
	}

	// A tap that never became a drag gets no end-drag event.
	public void OnPointerUp(PointerEventData eventData) {
		if (!eventData.dragging) {
			OnEndDrag(eventData);
		}
	}

	void ThumbUpdate() {
		// Caps the length at the radius. With radius 100, a cursor at (120, 160) of length 200
		// becomes (60, 80).
		localCursor = localCursor.normalized * Mathf.Min(localCursor.magnitude, radius);
		thumb.localPosition = localCursor;

		if (sticksData.ContainsKey(ID)) {
			sticksData[ID] = GetStickData();
		} else {
			sticksData.Add(ID, GetStickData());
		}
	}

	IEnumerator Stabilization () {
		// Eases until both axes are within 0.1, then snaps to centre.
		while (Mathf.Abs(localCursor.x) > 0.1f || Mathf.Abs(localCursor.y) > 0.1f) {
			// A new drag cancels the easing.
			if (draged) {
				yield break;
			}

			// Each frame removes strength times unscaled delta of the offset, so centring still
			// works when time scale is zero. Strength 3 at 1/60 s removes 5%.
			localCursor = localCursor - localCursor * Time.unscaledDeltaTime * strength;

			ThumbUpdate();
			yield return 0;
		}
		// The easing only nears zero, so the final step snaps exactly to centre.
		localCursor = Vector2.zero;
		ThumbUpdate();
	}


	/// <summary>
	/// Setting asix recomputes the cached magnitude, the normalized vector and the 3D copy, whose z
	/// stays 0.
	/// </summary>
	public class StickData {
		bool mIsPressed;
		Vector2 mAsix;
		Vector3 mAsix3D = new Vector3();
		float mMagnitude;
		Vector2 mNormalized;

		public Vector2 asix {
			get {
				return  mAsix;
			}
			set {
				mAsix = value;
				mMagnitude = mAsix.magnitude;
				mAsix3D.x = mAsix.x;
				mAsix3D.y = mAsix.y;
				mNormalized = mAsix.normalized;
			}
		}

		public Vector3 asix3D {
			get {
				return mAsix3D;
			}
		}

		public float x {
			get {
				return mAsix.x;
			}
		}

		public float y {
			get {
				return mAsix.y;
			}
		}

		public bool isPressed {
			get {
				return mIsPressed;
			}
			set {
				mIsPressed = value;
			}
		}

		public float magnitude {
			get {
				return mMagnitude;
			}
		}

		public Vector2 normalized {
			get {
				return mNormalized;
			}
		}
	}
}
