/*
 * Each time it is enabled, sets its Text to "Mission N" for the selected mission, and skips this
 * if either the Text or Missions is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLabel : MonoBehaviour {

    private Text label;

    void Awake() {
        label = GetComponent<Text>();
    }

    void OnEnable() {
        if (label && Missions.main) {
            label.text = "Mission " + Missions.main.GetMission().ToString();
        }
    }


}
