// Plays the engine's part: builds the scene, sends the engine's messages and raises the plug-ins'
// callbacks as the ad networks and the player would. The output is the scripts' own log.
using System;
using UnityEngine;

// Prints each stage's heading after a blank line, so the scripts' log under it reads as that
// stage's output.
void Step(string what) => Console.WriteLine("\n# " + what);

Step("The scene loads: level 3, online; a banner under IHAD, the listener twice, the ad manager");
// Set before any script is added, because AddComponent runs Awake at once; the offline test shows
// that reachability at that point decides whether anything is requested.
Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
Application.loadedLevelName = "Level3";
Tutorial.LevelNumber = 3;
// The tagged parent is what FindGameObjectWithTag returns, and the banner's UITexture is reached
// through that parent's children.
GameObject banner = new GameObject("Banner", new GameObject("IHAD") { tag = "IHAD" });
UITexture texture = banner.AddComponent<UITexture>();
banner.AddComponent<AdOpener>();
// The inspector tuple sets the private m_debug field before Awake runs, as a scene would.
new GameObject("MoreGamers").AddComponent<MoreGamersListener>(("m_debug", true));
new GameObject("MoreGamers copy").AddComponent<MoreGamersListener>(("m_debug", true));
// With these values the second ShowAd is the first one due, and every third one after it. So in
// the stage below, the second call shows the interstitial that arrived earlier, and its callback
// waits until the player closes it.
AdManager adManager = new GameObject("AdManager").AddComponent<AdManager>(
	("numberOfPlaysToShowAd", 2), ("afterFirstTime", 3), ("m_currentPlatform", AdAnalytics.CurrentPlatform.Google));
// Sent by hand because no player loop runs, so nothing else would call Start.
adManager.gameObject.SendMessage("Start");

Step("The interstitial arrives");
AdmobAdAgent.OnReceiveAdInterstitial();

Step("An in-house banner arrives (logged once: the listener's copy destroyed itself)");
Texture2D image = new Texture2D(320, 100);
MoreGamers.OnBannerReceived(null, new MG.Events.EventBannerArgs { Image = image, ClickURL = "https://games.example/banner" });
Console.WriteLine("Banner shows the image: " + (texture.mainTexture == image));

Step("The player taps the banner");
banner.SendMessage("OnClick");

Step("ShowAd until the interstitial is due, then the player closes it");
adManager.ShowAd(() => Debug.Log("Callback: the game goes on"));
adManager.ShowAd(() => Debug.Log("Callback: the game goes on"));
AdmobAdAgent.OnDismissScreenInterstitial();

Step("At level 99 the player taps an interstitial");
Tutorial.LevelNumber = 99;
AdmobAdAgent.OnLeaveApplicationInterstitial();

Step("More Games and More Mobile Games");
adManager.MoreAppsClicked();
adManager.MoreMobileGamesClicked();

Step("An interstitial and a banner fail to load");
AdmobAdAgent.OnFailedToReceiveAdInterstitial("No fill");
MoreGamers.OnBannerFailedToLoad(null, EventArgs.Empty);

Step("A new scene loads");
Application.loadedLevelName = "Level4";
adManager.gameObject.SendMessage("OnLevelWasLoaded", 4);
