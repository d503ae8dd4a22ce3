/*
 * Projects a blob shadow under its parent by raycasting straight down and placing it at the hit
 * point with the parent's yaw. The shadow grows and fades as the height increases.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

    private Vector3 scale;

    private RaycastHit hit = new RaycastHit();
    private float brightness = 1;

    void Awake() {
        scale = transform.localScale;
    }

    void LateUpdate() {
        Physics.Raycast(transform.parent.position, -Vector3.up, out hit, 9999f);
        transform.position = hit.point;
        // Lifts the shadow by a tenth of the height, and the scale grows by one quarter of the
        // height on top of the original.
        transform.position += Vector3.up * hit.distance * 0.1f;
        transform.rotation = Quaternion.Euler(0, transform.parent.eulerAngles.y, 0);
        transform.localScale = scale * (hit.distance / 4f + 1);

        // Alpha falls with height: a height of 0 gives 1, clamped to 0.6; 1 gives 0.25; and 2 or
        // more gives 0.2.
        brightness = 1 - (hit.distance / 2);
        brightness = Mathf.Clamp01(brightness);
        brightness *= brightness;
        brightness = Mathf.Clamp(brightness, 0.2f, 0.6f);

        renderer.material.SetColor("_Color", new Color(0, 0, 0, brightness));


    }

}
