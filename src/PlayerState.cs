/*
 * When enabled during a mission, moves the helicopter to this object's position and rotation,
 * applies the stored power and engine state, and hides the fire button. It then advances the
 * current Mission by one step.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour {

    public bool engine;
    public float powerBar;

    /// <summary>
    /// An editor context-menu helper that divides the object's x and z position by 3.
    /// </summary>
    [ContextMenu("TMP")]
    public void TMP() {
        Vector3 p = transform.position;
        p.x /= 3;
        p.z /= 3;
        transform.position = p;
    }

    void OnEnable() {
        if (!Helicopter.main) {
            return;
        }

        if (!Mission.current) {
            return;
        }

        FireButton.main.visible = false;

        Helicopter.main.transform.position = transform.position;
        Helicopter.main.transform.rotation = transform.rotation;
        Helicopter.main.SetPower(powerBar, true);
        Helicopter.main.SetEngine(engine, true);
        Mission.current.SendMessage("NextStep");
    }
}
