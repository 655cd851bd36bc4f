/*
 * Sends ad and store-link events through a GoogleUniversalAnalytics tracker. Each event is built
 * from one EventType category, one ActionType action, a label starting with "Screen: ", and a
 * value of -1. The constructor picks one store link from Links based on the platform. The More
 * Games methods open that link, or the fixed mobile site, with Application.OpenURL before
 * recording the click. Each event method has an overload that takes an explicit screen name; the
 * other uses the loaded Unity scene name.
 */
using UnityEngine;

public class AdAnalytics
{
	/// <summary>
	/// Category strings passed as the first argument of sendEventHit.
	/// </summary>
	public struct EventType
	{
		public static string InternalAd = "Internal Advertisement";
		public static string ExternalAd = "External Advertisement";
		public static string MoreGames = "More Games";
	}
	
	/// <summary>
	/// Action strings passed as the second argument of sendEventHit.
	/// </summary>
	public struct ActionType
	{
		public static string AdClicked = "AdClicked";
		public static string AdShown = "AdShown";
		public static string ButtonClicked = "ButtonClicked";
	}

	/// <summary>
	/// Publisher store pages; the constructor maps each CurrentPlatform member to one of these.
	/// </summary>
	public struct Links
	{
		public static string GOOGLE = "https://play.google.com/store/apps/developer?id=Example+Games";
		public static string AMAZON = "amzn://apps/android?s=Example%20Games";
		public static string IOS = "https://itunes.apple.com/us/artist/example-games/id000000000";
		public static string WINDOWS = "http://www.windowsphone.com/en-GB/store/publishers?publisherId=Example%20Games";
	}
	
	public enum CurrentPlatform
	{
		Google,iOS,Windows, Amazon
	}

	private GoogleUniversalAnalytics m_gua;
	/// <summary>
	/// Chosen once by the constructor and opened by both MoreGamesBtnClicked overloads.
	/// </summary>
	private string m_currentPlatformLink;
	private string m_mobileSite = "http://m.examplegames.example";
	public AdAnalytics(GoogleUniversalAnalytics googleAnalytics, CurrentPlatform currentPlaftorm)
	{
		m_gua = googleAnalytics;
		// Each of the four enum members maps to its matching Links entry, e.g. iOS gives
		// Links.IOS.
		switch(currentPlaftorm)
		{
		case CurrentPlatform.Google:
			m_currentPlatformLink = Links.GOOGLE;
			break;
		case CurrentPlatform.iOS:
			m_currentPlatformLink = Links.IOS;
			break;
		case CurrentPlatform.Windows:
			m_currentPlatformLink = Links.WINDOWS;
			break;
		case CurrentPlatform.Amazon:
			m_currentPlatformLink = Links.AMAZON;
			break;
		}
	}

	public void IASShown()
	{
		m_gua.sendEventHit(EventType.InternalAd, ActionType.AdShown, "Screen: "+Application.loadedLevelName, -1);
	}

	public void IASShown(string screen)
	{
		m_gua.sendEventHit(EventType.InternalAd, ActionType.AdShown, "Screen: "+screen, -1);
	}
	
	public void IASClicked(string link)
	{
		// The label joins screen and link, e.g. scene "Menu" and link "x" give "Screen: Menu |
		// Game: x".
		m_gua.sendEventHit(EventType.InternalAd, ActionType.AdClicked, "Screen: "+Application.loadedLevelName+" | Game: "+ link, -1);
	}

	public void IASClicked(string link, string screen)
	{
		m_gua.sendEventHit(EventType.InternalAd, ActionType.AdClicked, "Screen: "+screen+" | Game: "+ link, -1);
	}
	
	public void InterstitialShown()
	{
		m_gua.sendEventHit(EventType.ExternalAd, ActionType.AdShown, "Screen: "+Application.loadedLevelName, -1);
	}
	
	public void InterstitialShown(string screen)
	{
		m_gua.sendEventHit(EventType.ExternalAd, ActionType.AdShown, "Screen: "+screen, -1);
	}

	public void InterstitialClicked()
	{
		m_gua.sendEventHit(EventType.ExternalAd, ActionType.AdClicked, "Screen: "+Application.loadedLevelName, -1);
	}

	public void InterstitialClicked(string screen)
	{
		m_gua.sendEventHit(EventType.ExternalAd, ActionType.AdClicked, "Screen: "+screen, -1);
	}

	public void MoreGamesBtnClicked()
	{
		// The store page is opened first, and the event goes under MoreGames whichever store was
		// chosen.
		Application.OpenURL(m_currentPlatformLink);
		m_gua.sendEventHit(EventType.MoreGames, ActionType.ButtonClicked, "Screen: "+Application.loadedLevelName, -1);
	}

	public void MoreGamesBtnClicked(string screen)
	{
		Application.OpenURL(m_currentPlatformLink);
		m_gua.sendEventHit(EventType.MoreGames, ActionType.ButtonClicked, "Screen: "+screen, -1);
	}

	public void MoreMobileGamesBtnClicked()
	{
		// This sends the same category, action and label as MoreGamesBtnClicked, so the analytics
		// data can't tell the mobile site from the store page.
		Application.OpenURL(m_mobileSite);
		m_gua.sendEventHit(EventType.MoreGames, ActionType.ButtonClicked, "Screen: "+Application.loadedLevelName, -1);
	}
	
	public void MoreMobileGamesBtnClicked(string screen)
	{
		Application.OpenURL(m_mobileSite);
		m_gua.sendEventHit(EventType.MoreGames, ActionType.ButtonClicked, "Screen: "+screen, -1);
	}

	public void ScreenChanged(string screen)
	{
		// Sends a screen view instead of an event hit.
		m_gua.sendAppScreenHit(screen);
	}
}
