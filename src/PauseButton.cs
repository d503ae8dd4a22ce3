/*
 * Toggles time between stopped and normal speed and switches between the Pause and HUD pages;
 * enabling the button resets time to normal.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    void OnEnable() {
        Time.timeScale = 1;
    }

    public void OnClick() {
        Time.timeScale = Time.timeScale == 0 ? 1 : 0;

        if (Time.timeScale == 0) {
            UIServer.main.ShowPage("Pause");
        } else {
            UIServer.main.ShowPage("HUD");
        }
    }

}
