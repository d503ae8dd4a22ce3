/*
 * From the editor menu, prints the brief text of every checkpoint, landing zone and victim two
 * levels below this object. Each entry is labelled with its parent and child sibling indices, for
 * example "2.0) text".
 */
using UnityEngine;

public class Report : MonoBehaviour {

	[ContextMenu("Log")]
	public void Log () {
		string txt = string.Empty;
		foreach(Transform t in transform){
			foreach(Transform tt in t){
				Checkpoint cp = tt.GetComponent<Checkpoint> ();
				LandingZone lz = tt.GetComponent<LandingZone> ();
				Victim v = tt.GetComponent<Victim> ();
				if(cp != null) txt += t.GetSiblingIndex()+"."+tt.GetSiblingIndex()+") "+cp.briefText+"\n";
				if(lz != null) txt += t.GetSiblingIndex()+"."+tt.GetSiblingIndex()+") "+lz.briefText+"\n";
				if(v != null) txt += t.GetSiblingIndex()+"."+tt.GetSiblingIndex()+") "+v.brefText+"\n";
			}
		}
		print (txt);
	}
	
}
