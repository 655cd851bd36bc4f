/*
 * Keeps one copy of this object alive across scene loads and, while it is enabled, stores the
 * click URL and image of the latest MoreGamers banner.
 */
using UnityEngine;

public class MoreGamersListener : MonoBehaviour {

	[SerializeField] bool	m_debug;

	string	m_URLToOpen;
	Texture2D m_adTexture;

	/// <summary>
	/// Static, so it is shared by every copy; any copy whose Awake runs after the first destroys
	/// itself.
	/// </summary>
	static bool		instanceCreated = false;
	
	void Awake() {
		if (instanceCreated) 
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		instanceCreated = true;

		m_URLToOpen = null;
		m_adTexture = null;
	}

	void OnEnable() {
		MoreGamers.OnBannerReceived				+= OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad			+= OnBannerFailedToLoadHandler;
	}
	
	/// <summary>
	/// Removes the handlers added in OnEnable, so a disabled object stops receiving banner events.
	/// </summary>
	void OnDisable() {
		MoreGamers.OnBannerReceived				-= OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad			-= OnBannerFailedToLoadHandler;
	}

	void OnBannerReceivedHandler(object sender, MG.Events.EventBannerArgs args)
	{
		if (m_debug) {
			Debug.Log ("Ad received: " + args.ClickURL);
		}

		// Each received banner replaces the stored one, and a failed load leaves the last one in
		// place.
		m_URLToOpen = args.ClickURL;
		m_adTexture = args.Image;

	}

	void OnBannerFailedToLoadHandler(object sender, System.EventArgs args)
	{
		if (m_debug) {
			Debug.Log ("Ad failed to load");
		}
	}
}
