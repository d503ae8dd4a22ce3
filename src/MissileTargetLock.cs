/*
 * A HUD marker that follows a target on screen. It shows a red dot when the target is over 100
 * units from the helicopter, and otherwise a lock icon that turns green when the camera faces
 * within 20 degrees of the target. The first enabled instance stays in main as a template, and
 * GetNewTargetLock clones it for each target. A clone destroys itself when disabled or when its
 * target is gone. An info state, set by SetInfoState and Off, slides the label to a fixed spot
 * while growing its size and font, and Fire launches a missile only when the target is locked and
 * in range.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissileTargetLock : MonoBehaviour {

    /// <summary>
    /// main is the first enabled instance, which OnDisable never destroys; current is the most
    /// recently enabled one.
    /// </summary>
    public static MissileTargetLock main;
    public static MissileTargetLock current;

    Vector3 position2D;

    private Transform target;
    private string message = "Message";
    private float distance = 10000;
    public float infoPosition;
    public Color green;
    public Color red;
    public Image lockS;
    public Image dotS;
    private Text label;

    private float infoState = 0;
    private float infoStateTarget = 0;
    private Vector3 positionInfo;
    private float offTime = 0;

    private bool onTarget = false;

    private float distanceDelay;
    private RectTransform rect;
    private RectTransform parentRect;
    private Vector2 size;

    void Awake() {
        label = GetComponent<Text>();
        // Starting above 0.1 makes the first LateUpdate refresh the distance and colours straight
        // away.
        distanceDelay = 2f;
    }

    void OnEnable() {
        if (!main) {
            main = this;
        }
        current = this;
        rect = GetComponent<RectTransform>();
        size = rect.sizeDelta;
        parentRect = (RectTransform)rect.parent;
        positionInfo = new Vector3(0, infoPosition, 0);
        label.text = message;
        if (!target) {
            label.gameObject.SetActive(false);
        }
        offTime = 0;
        transform.localScale = Vector3.one;
    }

    void OnDisable() {
        if (main == this) {
            return;
        }
        Destroy(gameObject);
    }

    public void SetColor(Color color) {
        lockS.color = color;
        dotS.color = color;
    }

    void LateUpdate() {

        if (!target || !target.gameObject.activeSelf) {
            Destroy(gameObject);
            return;
        }

        // Off sets offTime to 1, so the marker shrinks to nothing over one second and then
        // deactivates, which destroys a clone.
        if (offTime > 0) {
            offTime -= Time.deltaTime;
            rect.localScale = Vector3.one * offTime;
            if (offTime < 0) {
                gameObject.SetActive(false);
            }
        }

        distanceDelay += Time.deltaTime;
        onTarget = Vector3.Angle(CameraOperator.main.camB.transform.forward, target.position - CameraOperator.main.camB.transform.position) <= 20;
        // Distance and icon state refresh every 0.1 seconds, while the facing check runs every
        // frame.
        if (distanceDelay > 0.1f) {
            distanceDelay = 0;
            distance = Vector3.Distance(target.transform.position, Helicopter.main.transform.position);

            if (distance > 100 && infoState == 0) {
                dotS.gameObject.SetActive(true);
                lockS.gameObject.SetActive(false);
                dotS.color = red;
                label.color = red;
                transform.localScale = Vector3.one * 1;
            } else {
                dotS.gameObject.SetActive(false);
                lockS.gameObject.SetActive(true);
                rect.localScale = Vector3.one * 1;
                if (onTarget && infoState == 0) {
                    lockS.color = green;
                    label.color = green;
                    // The fire button is shown only while this marker is green.
                    FireButton.main.visible = true;
                } else {
                    lockS.color = red;
                    label.color = red;
                    FireButton.main.visible = false;
                }
            }
        }

        if (infoState < 1) {
            position2D = CameraOperator.main.GetCurrentCamera().WorldToScreenPoint(target.position);
            position2D.x -= Screen.width / 2;
            position2D.y -= Screen.height / 2;

            // When the target is behind the camera, the point is mirrored and pushed far out, so
            // the crop below pins the marker to the screen edge.
            if (position2D.z < 0) {
                position2D.x *= -1;
                position2D.y *= -1;
                position2D *= 100;
            }

            position2D.z = 0;

            position2D = CropVector(position2D, Screen.width / 2, Screen.height / 2);

            // Normalizes the point to -1..1 around the screen centre.
            position2D.x /= Screen.width / 2;
            position2D.y /= Screen.height / 2;
        }

        if (infoState != infoStateTarget) {


            // infoState moves by one unit per second, so a full transition takes one second.
            infoState = Mathf.MoveTowards(infoState, infoStateTarget, Time.deltaTime);

            position2D = Vector3.Lerp(position2D, positionInfo, infoState);

            rect.sizeDelta = Vector2.Lerp(Vector2.zero, size, infoState);

            label.fontSize = Mathf.RoundToInt(Mathf.Lerp(0, 64, infoState));

        }

        if (infoState < 1) {
            // Converts the -1..1 value into local units of the parent rect.
            position2D.x *= parentRect.rect.width / 2;
            position2D.y *= parentRect.rect.height / 2;
        } else {
            // Once fully in the info state, the label keeps its last position.
            return;
        }

        label.transform.localPosition = position2D;
    }

    public void SetMessage(string info) {
        message = info;
    }

    public void SetInfoState() {
        infoStateTarget = 1;

        if (label) {
            // Shows the text stored by SetMessage, so SetMessage has to be called first.
            label.text = message;
        }
    }

    public void SetFallowingState() {
        infoStateTarget = 0;
    }

    public void SetInfoPosition(float p) {
        infoPosition = p;
        positionInfo = new Vector3(0, infoPosition, 0);
    }

    public void Off(bool force) {
        // Repeat calls are ignored while the marker is already shrinking.
        if (offTime != 0) {
            return;
        }

        infoStateTarget = 1;
        offTime = 1;

        if (force) {
            // This tiny time goes negative on the next frame, so the marker deactivates almost at
            // once.
            offTime = 0.00001f;
        }
    }

    /// <summary>
    /// Scales the vector uniformly so it fits within ±xMax and ±yMax: (1000, 200) with limits 640
    /// and 360 becomes (640, 128). A zero component gives a factor of 1 on that axis.
    /// </summary>
    Vector3 CropVector(Vector3 original, float xMax, float yMax) {
        return original * Mathf.Min(Mathf.Min(1, Mathf.Abs(xMax / original.x)), Mathf.Min(1, Mathf.Abs(yMax / original.y)));
    }

    public MissileTargetLock GetNewTargetLock(Transform t) {
        // The clone is placed under the same parent and enabled, so its OnEnable makes it current.
        MissileTargetLock result = ((GameObject)Instantiate(gameObject, transform.position, transform.rotation)).GetComponent<MissileTargetLock>();
        result.transform.parent = transform.parent;
        result.target = t;
        result.gameObject.SetActive(true);
        return result;
    }

    public void Fire() {
        if (!onTarget) {
            return;
        }

        if (distance > 100) {
            return;
        }

        Helicopter.main.EmitMissil(target);

    }
}
