/*
 * Holds a Renderer and a Transform, hidden from the Inspector, with no behaviour.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {
	[HideInInspector]
	public Renderer Render;

	[HideInInspector]
	public Transform Transf;
}
