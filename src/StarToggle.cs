/*
 * Shows its image only if star taskID of the selected mission is stored as earned, using the
 * 1-to-3 keys that SetStars writes, and checks again on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarToggle : MonoBehaviour {

    public int taskID;
    private Image img;

    void Awake() {
        img = GetComponent<Image>();
    }

    void OnEnable() {
        if (!Missions.main) {
            return;
        }
        img.enabled = PlayerPrefs.GetInt("Mission " + Missions.main.GetMission().ToString() + " " + taskID.ToString()) == 1;
    }
}
