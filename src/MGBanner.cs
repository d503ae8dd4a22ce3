/*
 * While enabled, asks the MoreGamers listener to show a standard banner in the anchor rectangle
 * scaled to the screen, and hides it when disabled.
 */
using UnityEngine;

public class MGBanner : MonoBehaviour {

    public Rect anchor;

    void OnEnable() {
        Rect t = anchor;
        // X and width scale by half the screen width, and y and height by 60% of the screen
        // height.
        t.x *= Screen.width / 2;
        t.y *= Screen.height * 0.6f;
        t.width *= Screen.width / 2;
        t.height *= Screen.height * 0.6f;
        MoreGamersListener.main.targetBannerRect = t;
        MoreGamersListener.main.show = true;
        MoreGamers.Instance.banner(MG.Enums.BannerSize.Standard);
    }

    void OnDisable() {
        MoreGamersListener.main.show = false;
    }

}
