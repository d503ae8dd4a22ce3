/*
 * Asks AdmobAd to load an interstitial ad every time this object is enabled.
 */
using UnityEngine;

public class Interstitial : MonoBehaviour {

	void OnEnable(){
		AdmobAd.Instance().LoadInterstitialAd(true);
	}
}
