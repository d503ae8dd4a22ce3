using UnityEngine;

public class CPanel : MonoBehaviour {
	
	public string hide;
	public string show;
	string currentClip = string.Empty;

	/// <summary>
	/// Runs the show or hide clip by sampling it by hand.
	/// </summary>
	public void SetActive (bool a) {
		// Asking for the current state does nothing, so a running clip is not restarted; a panel
		// still playing its hide clip can be shown again.
		if(gameObject.activeSelf == a && !(a && hide != string.Empty && currentClip == hide)) return;
		currentClip = string.Empty;
		if(!a){
			// With no hide clip, the panel is deactivated at once.
			if(hide != string.Empty){ currentClip = hide; } else { gameObject.SetActive(false); return; }
		}
		if(a){
			gameObject.SetActive(true);
			if(show != string.Empty){ currentClip = show; } else { return; }
			Update ();
		}
		if(currentClip == string.Empty) return;
		if(!animation) return;
		animation.Play(currentClip);
		animation[currentClip].time = 0;
	}
	
	void Update () {
		if(!animation) return;
		if(currentClip == string.Empty) return;
		// Unscaled time keeps clips running while the game is paused; the cap stops a long frame
		// from skipping the clip.
		animation[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
		animation[currentClip].enabled = true;
		animation.Sample();
		animation[currentClip].enabled = false;

		if(animation[currentClip].time >= animation[currentClip].length){
			if(currentClip == hide){
				// A hiding panel stays active until its clip has finished.
				gameObject.SetActive(false);
			}
			currentClip = string.Empty;
		}
	}	
}
