using UnityEngine;

/// <summary>
/// Sits on an in-house banner's UITexture: keeps the banner's click URL and opens it when NGUI
/// sends OnClick.
/// </summary>
public class AdOpener : MonoBehaviour
{
	string m_URLToOpen;

	public void ParseURL(string url)
	{
		m_URLToOpen = url;
	}

	void OnClick()
	{
		Application.OpenURL(m_URLToOpen);
	}
}
