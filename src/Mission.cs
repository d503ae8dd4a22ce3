/*
 * Runs a mission as an ordered series of tasks, one per child object. On enable, every child is
 * deactivated and the first one is activated, and each NextStep call switches to the next child.
 * Stepping past the last task completes the level unless the game is in free mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour {

    public static Mission current;

    private Dictionary<int, GameObject> tasks = new Dictionary<int, GameObject>();
    /// <summary>
    /// -1 means no task is active yet; the first NextStep moves this to 0.
    /// </summary>
    private int currentStep = -1;

    void FindAllTask() {
        tasks.Clear();
        for (int i = 0; i < transform.childCount; i++) {
            tasks.Add(i, transform.GetChild(i).gameObject);
            tasks[i].SendMessage("ForceFlagOn", SendMessageOptions.DontRequireReceiver);
            tasks[i].SetActive(false);
        }
    }

    void OnEnable() {
        current = this;
        currentStep = -1;
        FindAllTask();
        NextStep();
    }

    public void NextStep() {
        if (tasks.ContainsKey(currentStep)) {
            tasks[currentStep].SetActive(false);
        }

        currentStep++;

        // A mission without children never completes.
        if (tasks.Count == 0) {
            return;
        }

        if (tasks.ContainsKey(currentStep)) {
            tasks[currentStep].SetActive(true);
        } else {
            if (Missions.main.IsItFreeMode()) {
                return;
            }

            bool s1 = true;
            // Health above 0.9 becomes the third star, because LevelComplete passes its second
            // argument as star three.
            bool s2 = Helicopter.main.GetHealth() > 0.9f;
            Missions.main.LevelComplete(s1, s2);

        }

    }

    void Update() {
    }
}
