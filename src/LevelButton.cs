/*
 * Shows one level's number and earned stars in a level-select list, and when clicked selects that
 * level and opens the pre-session page.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

    private int level = 999;
    public Text uiNumber;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    void Awake() {
        // The level comes from the button's position among its siblings, so the first button is
        // level 1.
        level = transform.GetSiblingIndex() + 1;
        name = "LevelButton" + level.ToString();
    }

    void OnEnable() {
        uiNumber.text = level.ToString();
        int stars = 0;
        for (int i = 1; i <= 3; i++) {
            // Adds up the three stored star flags for this level, and a missing key reads as 0.
            stars += PlayerPrefs.GetInt("Mission " + level.ToString() + " " + i.ToString());
        }
        // Two stars light the outer pair, and one star lights only the middle one.
        star1.SetActive(stars == 2 || stars == 3);
        star2.SetActive(stars == 1 || stars == 3);
        star3.SetActive(stars == 2 || stars == 3);
    }

    public void OnClick() {
        Missions.main.SetLevel(level);
        UIServer.main.ShowPage("PreSession");
    }

}
