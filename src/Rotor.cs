/*
 * Spins its object about asix at a rate set by a shared static speed. It swaps from the plain
 * renderer to a blurred fast renderer whose texture offset steps up with the speed.
 */
using UnityEngine;

public class Rotor : MonoBehaviour {
    /// <summary>
    /// Static, so calling SetSpeed on any rotor sets the speed of every rotor.
    /// </summary>
    private static float speed = 0;

    private float[] speedStates = new float[] { 0, 20, 30, 40, 50, 60, 70, 80 };

    private Material fastMat;
    public Renderer fastRen;
    public Vector3 asix;

    private float offset;
    void Awake() {
        fastMat = fastRen.sharedMaterial;
    }

    void Update() {

        transform.Rotate(asix, speed * Time.deltaTime * 20);

        UpdateState();
    }

    void UpdateState() {
        // Below 20 the plain renderer is shown, and at 20 or above the fast one.
        renderer.enabled = speed < speedStates[1];
        fastRen.enabled = speed >= speedStates[1];

        offset = 0;
        // Adds 1/8 for each threshold the speed exceeds: 45 exceeds 0, 20, 30 and 40, giving 0.5.
        for (int i = 0; i < speedStates.Length; i++) {
            if (speed > speedStates[i]) {
                offset += 1f / speedStates.Length;
            } else {
                break;
            }
        }

        // Because this is the shared material, the offset changes every object that uses it.
        fastMat.SetTextureOffset("_MainTex", Vector2.right * offset);
    }

    public void SetSpeed(float s) {
        speed = s;
    }
}
