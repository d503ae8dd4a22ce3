/*
 * A single persistent instance that stores the image and click URL from MoreGamers banner events.
 * While show is set, it draws the banner in targetBannerRect as a clickable area that opens that
 * URL. Later copies destroy themselves.
 */
using UnityEngine;
using MG.Events;

public class MoreGamersListener : MonoBehaviour
{
	public static MoreGamersListener main = null;

	public Rect targetBannerRect;
	public bool show;
	
	[SerializeField]
	private bool m_debug = false;
	
	/// <summary>
	/// Set by the first Awake; any later instance sees it and destroys its own object.
	/// </summary>
	private static bool instanceCreated = false;
	private string m_URLToOpen;
	private Texture2D m_bannerTexture;
	
	void Awake()
	{
		if(instanceCreated){
			//Destroy every duplicated instance of this object
			Destroy(gameObject);
			return;
		}
		else{
			main = this;
			DontDestroyOnLoad(gameObject);
			instanceCreated = true;
		}
		m_URLToOpen = null;
		m_bannerTexture = null;
	}
	
	// ------------------------------------------------
	// UNITY USUAL METHODS
	// ------------------------------------------------
	void OnEnable()
	{
		MoreGamers.OnBannerReceived += OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad += OnBannerFailedToLoadHandler;
	}
	
	void OnDisable()
	{
		// Unsubscribing on disable stops the static events from calling a disabled or destroyed
		// instance.
		MoreGamers.OnBannerReceived -= OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad -= OnBannerFailedToLoadHandler;
	}
	
	void OnGUI()
	{
		if( !show ) return;
		if(m_bannerTexture == null){
			return;
		}
		//Banner okay, show texture
		Rect rect = targetBannerRect;
		GUI.DrawTexture(rect, m_bannerTexture);

		//Onclick open URL
		if ( GUI.Button(rect, string.Empty, new GUIStyle())){
			Application.OpenURL(m_URLToOpen);
		}
	}
	
	//HANDLER: Banner
	private void OnBannerReceivedHandler(object sender, EventBannerArgs args)
	{
		if(m_debug) Debug.Log("Banner received: " + args.ClickURL);
		m_URLToOpen = args.ClickURL;
		m_bannerTexture = args.Image;
	}
	
	private void OnBannerFailedToLoadHandler(object sender, System.EventArgs args)
	{
		// On failure, any banner received earlier stays displayed.
		if(m_debug) Debug.Log("Banner failed to load");
	}
}
