/*
 * Adds an editor context-menu command that rounds this object's local position to whole units.
 */
using UnityEngine;

public class Temp : MonoBehaviour {

	[ContextMenu("Make Round")]
	void MakeRound() {
		int x = Mathf.RoundToInt(transform.localPosition.x);
		int y = Mathf.RoundToInt(transform.localPosition.y);
		int z = Mathf.RoundToInt(transform.localPosition.z);
		transform.localPosition = new Vector3(x, y, z);
	}
}
