/*
 * Requests a 320x50 banner from the MoreGamers singleton at start.
 */
using UnityEngine;
using MG;

public class Example : MonoBehaviour {
	
	void Start () {
		Utils.Singleton<MoreGamers>.Instance.banner(Enums.BannerSize.SIZE_320x50);
	}
		 
}
