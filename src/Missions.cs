/*
 * Holds the selected mission number, starts and completes levels, and watches for failure. Awake
 * registers every Mission under misObjects by name, and StartLevel enables the one named "Mission"
 * plus the number. Each frame it counts down an optional task timer. After four seconds of a
 * failure condition while the HUD is shown, it opens the Retreat page. Stars are stored in
 * PlayerPrefs under "Mission N k" keys and are only ever added.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Missions : MonoBehaviour {

    public static Missions main;

    private Dictionary<string, Mission> missions = new Dictionary<string, Mission>();

    public Transform sesObjects;
    public Transform misObjects;
    public Text retreatMessage;

    private int currentMission = 0;

    public bool IsItFreeMode() {
        return freeMode;
    }

    public int GetMission() {
        return currentMission;
    }

    void Awake() {
        main = this;
        foreach (Mission mission in misObjects.gameObject.GetComponentsInChildren<Mission>()) {
            missions.Add(mission.name, mission);
            mission.gameObject.SetActive(false);
        }
    }

    void Start() {
        currentMission = 0;
    }

    /// <summary>
    /// -1 means there is no timer, and timerTask records whether the timer star is still earned.
    /// </summary>
    private float taskTime = -1f;
    public string currentTask = string.Empty;
    private bool timerTask = true;
    private float missionFailedTimer = 0;

    void Update() {
        if (Helicopter.main) {
            // This local string hides the Text field, which is reached through
            // this.retreatMessage.
            string retreatMessage = string.Empty;

            // The countdown stops once taskTime drops below zero, so an expired timer stays
            // negative and does not return to -1.
            if (taskTime != -1f && taskTime > 0) {
                taskTime -= Time.deltaTime;
            }
            if (taskTime != -1f && taskTime < 0) {
                timerTask = false;
            }

            // Failure means the helicopter is destroyed, the rotor is gone, or, on a "Victim"
            // task, no missiles are in flight and none are left.
            if (Helicopter.main.GetHealth() <= 0 || !Helicopter.main.rotor.gameObject.activeSelf ||
                 (Missile.count <= 0 && Helicopter.main.GetMissiles() == 0 && currentTask == "Victim")) {
                missionFailedTimer += Time.deltaTime;
            } else {
                missionFailedTimer = 0;
            }



            // Switching away from the HUD page stops this block from running again on later
            // frames.
            if (missionFailedTimer > 4f && UIServer.main.GetCurrentPage() == "HUD") {
                Debug.Log("Retreat");
                UIServer.main.ShowPage("Retreat");
                if (Helicopter.main.GetHealth() <= 0 || !Helicopter.main.rotor.gameObject.activeSelf) {
                    retreatMessage = "Helicopter destroyed";
                }
                // If both causes hold, the out-of-ammo message wins.
                if (Missile.count <= 0 && Helicopter.main.GetMissiles() == 0 && currentTask == "Victim") {
                    retreatMessage = "Out of ammo";
                }
                this.retreatMessage.text = retreatMessage;
            }
        }
    }

    private bool freeMode;

    public void SetLevel(int levelNumber) {
        freeMode = false;
        currentMission = levelNumber;
    }

    public void StartLevel() {
        // Removes missiles left over from a previous run.
        foreach (Missile m in FindObjectsOfType<Missile>()) {
            Destroy(m.gameObject);
        }
        missionFailedTimer = 0;
        timerTask = true;
        taskTime = -1;
        sesObjects.gameObject.SetActive(true);
        UIServer.main.ShowPage("HUD");
        if (currentMission == 1) {
            UIServer.main.SetPanelVisible("Tutorial", true);
        }
        foreach (KeyValuePair<string, Mission> pair in missions) {
            pair.Value.gameObject.SetActive(false);
        }
        // If no Mission is registered under this number, for example 999 in free flight, no
        // mission is enabled.
        if (missions.ContainsKey("Mission" + currentMission.ToString())) {
            missions["Mission" + currentMission.ToString()].gameObject.SetActive(true);
        }
    }

    public void SetStars(bool s1, bool s2, bool s3) {
        bool[] oldStars = new bool[3];

        for (int i = 1; i <= 3; i++) {
            // Stored stars are read first so a worse run never clears one: stored 1,0,0 with new
            // false,true,false saves 1,1,0.
            oldStars[i - 1] = PlayerPrefs.GetInt("Mission " + currentMission.ToString() + " " + i.ToString()) == 1;
        }

        PlayerPrefs.SetInt("Mission " + currentMission.ToString() + " 1", oldStars[0] || s1 ? 1 : 0);
        PlayerPrefs.SetInt("Mission " + currentMission.ToString() + " 2", oldStars[1] || s2 ? 1 : 0);
        PlayerPrefs.SetInt("Mission " + currentMission.ToString() + " 3", oldStars[2] || s3 ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void LevelComplete(bool s1, bool s3) {
        // The second star is whether the task timer never ran out.
        SetStars(s1, timerTask, s3);
        AdmobAd.Instance().ShowInterstitialAd();
        if (freeMode) {
            UIServer.main.ShowPage("MainMenu");
        } else {
            UIServer.main.ShowPage("PostSession");
        }
    }

    public string GetTimer() {
        if (taskTime == -1) {
            return "-";
        }

        if (taskTime <= 0) {
            return "00:00";
        }

        string result = string.Empty;

        float t = taskTime;
        // 75.4 seconds gives "01" with t left at 15.4, ending as "01:15", and 5.2 seconds gives
        // "00:05".
        result += Mathf.FloorToInt(t / 60).ToString();
        t -= Mathf.FloorToInt(t / 60) * 60;

        if (result.Length < 2) {
            result = "0" + result;
        }

        result += ":";

        if (t < 10) {
            result += "0";
        }

        result += Mathf.FloorToInt(t).ToString();
        return result;
    }

    public void FreeFlightMode() {
        currentMission = 999;
        freeMode = true;
        StartLevel();
    }

    public bool IsCriticalTime() {
        // This is also true after the timer has expired, since an expired taskTime stays below
        // zero.
        return taskTime != -1 && taskTime < 10;
    }

    public void SetTimer(float timeToTask) {
        taskTime = timeToTask;
        // A zero or negative time turns the timer off.
        if (taskTime <= 0) {
            taskTime = -1;
        }
    }

    public void LevelFailed() {
        // All three new star flags end up false, so only the stars already stored remain.
        timerTask = false;
        // Restores normal time in case the game was paused.
        Time.timeScale = 1;
        LevelComplete(false, false);
        AdmobAd.Instance().ShowInterstitialAd();
    }
}
