using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MG.Events;
using UnityEngine;
using Xunit;
using static AdAnalytics;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the scene and plays the engine, the ad networks and the player as the example does, then
// reads the scripts' log. The stand-ins' static state is reset before each test.
public class AdTests : IDisposable
{
	/// <summary>
	/// The pair of requests expected each time the ad manager asks for ads: one interstitial, then
	/// one large banner.
	/// </summary>
	const string Requested = "AdMob: interstitial requested\nMoreGamers: LARGE banner requested\n";
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly GameObject ihad = new GameObject("IHAD") { tag = "IHAD" };

	public AdTests()
	{
		Console.SetOut(log);
		// Cleared so that handlers attached by an earlier test's ad manager are not called again
		// here.
		AdmobAdAgent.OnFailedToReceiveAdInterstitial = null;
		AdmobAdAgent.OnReceiveAdInterstitial = AdmobAdAgent.OnDismissScreenInterstitial = AdmobAdAgent.OnLeaveApplicationInterstitial = null;
		MoreGamers.OnBannerReceived = null;
		MoreGamers.OnBannerFailedToLoad = null;
		Application.loadedLevelName = "Level3";
		Tutorial.LevelNumber = 3;
		// Two banners, the second under the first.
		GameObject parent = ihad;
		// Nesting the second banner under the first makes GetComponentsInChildren recurse through
		// two levels.
		for (int i = 0; i < 2; i++)
		{
			parent = new GameObject("Banner", parent);
			parent.AddComponent<UITexture>();
			parent.AddComponent<AdOpener>();
		}
	}

	public void Dispose()
	{
		// The scene list is static and never drops objects, so the old IHAD must be marked
		// destroyed or FindGameObjectWithTag could return it in a later test.
		UnityEngine.Object.Destroy(ihad);
		Console.SetOut(console);
	}

	string Text => log.ToString();

	void Clear() => log.GetStringBuilder().Clear();

	/// <summary>
	/// Counts only whole lines equal to the text, so a longer line that merely contains it does not
	/// count.
	/// </summary>
	int Count(string line) => Text.Split('\n').Count(l => l == line);

	AdManager Scene(NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork, CurrentPlatform platform = CurrentPlatform.Google)
	{
		Application.internetReachability = reachability;
		AdManager adManager = new GameObject("AdManager").AddComponent<AdManager>(
			("numberOfPlaysToShowAd", 2), ("afterFirstTime", 3), ("m_currentPlatform", platform));
		adManager.gameObject.SendMessage("Start");
		return adManager;
	}

	[Fact]
	public void ShowAdShowsOnTheSetCallsAndCallsBackOnceTheAdIsDone()
	{
		AdManager adManager = Scene();
		int calls = 0;
		int Shows() => Count("AdMob: interstitial shown");
		adManager.ShowAd(() => calls++);
		// Shows counts every due call, whether or not an ad has arrived; only a received ad holds
		// the callback back. The due calls here are the 2nd, 5th, 8th and 11th.
		Assert.Equal((0, 1), (Shows(), calls));
		adManager.ShowAd(() => calls++); // due, but no ad received: back at once
		Assert.Equal((1, 2), (Shows(), calls));
		AdmobAdAgent.OnReceiveAdInterstitial();
		adManager.ShowAd(() => calls++);
		adManager.ShowAd(() => calls++);
		Assert.Equal((1, 4), (Shows(), calls));
		adManager.ShowAd(() => calls++); // due on every 3rd call now, with an ad: waits for it
		Assert.Equal((2, 4), (Shows(), calls));
		AdmobAdAgent.OnDismissScreenInterstitial();
		Assert.Equal(5, calls);
		for (int i = 0; i < 3; i++) // the next ad has not arrived yet: back at once
			adManager.ShowAd(() => calls++);
		Assert.Equal((3, 8), (Shows(), calls));
		AdmobAdAgent.OnReceiveAdInterstitial();
		AdmobAdAgent.OnFailedToReceiveAdInterstitial("No fill"); // the next ad failed: back at once
		for (int i = 0; i < 3; i++)
			adManager.ShowAd(() => calls++);
		Assert.Equal((4, 11), (Shows(), calls));
	}

	[Fact]
	public void OfflineAtAwakeNothingIsRequestedAndShowAdCallsBackAtOnce()
	{
		AdManager adManager = Scene(NetworkReachability.NotReachable);
		adManager.gameObject.SendMessage("OnLevelWasLoaded", 4);
		int calls = 0;
		adManager.ShowAd(() => calls++);
		adManager.ShowAd(() => calls++);
		Assert.Equal(2, calls);
		Assert.DoesNotContain("AdMob", Text);
		Assert.DoesNotContain("MoreGamers", Text);
		Assert.Null(MoreGamers.OnBannerReceived);
	}

	[Fact]
	public void StartAndEachSceneLoadRequestAnInterstitialAndABanner()
	{
		AdManager adManager = Scene();
		// The expected log opens with the reachability and Awoken, written before Start's
		// requests.
		Assert.Equal("ReachableViaLocalAreaNetwork\nAwoken\n" + Requested, Text);
		Clear();
		adManager.gameObject.SendMessage("OnLevelWasLoaded", 4);
		Assert.Equal(Requested, Text);
	}

	[Fact]
	public void ReceivedBannerIsReportedAndShownOnEachTextureWhoseTapOpensIt()
	{
		Scene();
		Clear();
		Texture2D image = new Texture2D(1, 1);
		MoreGamers.OnBannerReceived(null, new EventBannerArgs { Image = image, ClickURL = "https://games.example/b" });
		// Both banners, the nested one included, should carry the image, and tapping each one
		// opens the URL once.
		foreach (UITexture texture in ihad.GetComponentsInChildren<UITexture>(true))
		{
			Assert.Same(image, texture.mainTexture);
			texture.gameObject.SendMessage("OnClick");
		}
		Tutorial.LevelNumber = 99;
		MoreGamers.OnBannerReceived(null, new EventBannerArgs { Image = image, ClickURL = "https://games.example/b" });
		// Only the received banners are reported, labelled with the level number or, at level 99,
		// Free flight; the taps add no analytics hit.
		Assert.Equal("GA event: Internal Advertisement / AdShown / Screen: 3 / -1\n" +
			"OpenURL https://games.example/b\nOpenURL https://games.example/b\n" +
			"GA event: Internal Advertisement / AdShown / Screen: Free flight / -1\n", Text);
	}

	[Theory]
	[InlineData(3, "3")]
	[InlineData(99, "Free flight")]
	public void ClosedTappedOrFailedInterstitialIsReportedAndRequestedAgain(int level, string label)
	{
		Tutorial.LevelNumber = level;
		Scene();
		Clear();
		AdmobAdAgent.OnDismissScreenInterstitial();
		AdmobAdAgent.OnLeaveApplicationInterstitial();
		AdmobAdAgent.OnFailedToReceiveAdInterstitial("No fill");
		// Each callback expects its own report, with a dismissal also logged, followed by a fresh
		// pair of requests; a failure is reported by its error text.
		Assert.Equal($"GA event: External Advertisement / AdShown / Screen: {label} / -1\nDismissed Interstitial\n{Requested}" +
			$"GA event: External Advertisement / AdClicked / Screen: {label} / -1\n{Requested}" +
			$"Failed to recieve ad with error:No fill\n{Requested}", Text);
	}

	[Fact]
	public void MoreGamesOpensThePlatformsStoreBeforeItsHit()
	{
		const string hit = "GA event: More Games / ButtonClicked / Screen: Level3 / -1\n";
		var stores = new Dictionary<CurrentPlatform, string> {
			[CurrentPlatform.Google] = Links.GOOGLE, [CurrentPlatform.iOS] = Links.IOS,
			[CurrentPlatform.Windows] = Links.WINDOWS, [CurrentPlatform.Amazon] = Links.AMAZON };
		AdManager adManager = null;
		// A new ad manager is built for each platform. The last one enumerated is reused for More
		// Mobile Games, which the test expects to open the same address whatever the platform.
		foreach (var (platform, store) in stores)
		{
			adManager = Scene(platform: platform);
			Clear();
			adManager.MoreAppsClicked();
			Assert.Equal("OpenURL " + store + "\n" + hit, Text);
		}
		Clear();
		adManager.MoreMobileGamesClicked();
		Assert.Equal("OpenURL http://m.examplegames.example\n" + hit, Text);
	}

	[Fact]
	public void AdAnalyticsLabelsWithTheLoadedLevelOrTheCallersScreen()
	{
		// Built without an AdManager: labels fall back to the loaded level name set in the
		// constructor unless the caller passes a screen.
		AdAnalytics adAnalytics = new AdAnalytics(Analytics.gua, CurrentPlatform.Amazon);
		adAnalytics.IASShown();
		adAnalytics.IASClicked("abc");
		adAnalytics.IASClicked("abc", "3");
		adAnalytics.InterstitialShown();
		adAnalytics.InterstitialClicked();
		adAnalytics.MoreGamesBtnClicked("Shop");
		adAnalytics.MoreMobileGamesBtnClicked("Shop");
		adAnalytics.ScreenChanged("Shop");
		Assert.Equal("GA event: Internal Advertisement / AdShown / Screen: Level3 / -1\n" +
			"GA event: Internal Advertisement / AdClicked / Screen: Level3 | Game: abc / -1\n" +
			"GA event: Internal Advertisement / AdClicked / Screen: 3 | Game: abc / -1\n" +
			"GA event: External Advertisement / AdShown / Screen: Level3 / -1\n" +
			"GA event: External Advertisement / AdClicked / Screen: Level3 / -1\n" +
			"OpenURL " + Links.AMAZON + "\nGA event: More Games / ButtonClicked / Screen: Shop / -1\n" +
			"OpenURL http://m.examplegames.example\nGA event: More Games / ButtonClicked / Screen: Shop / -1\n" +
			"GA screen: Shop\n", Text);
	}

	// The listeners' static flag lives as long as the process, so this is its only test.
	[Fact]
	public void OnlyTheFirstListenerLivesAndLogsBannersWhenDebugging()
	{
		// Both listeners get m_debug, yet only one pair of lines is expected, so the copy must not
		// stay subscribed.
		new GameObject("Listener").AddComponent<MoreGamersListener>(("m_debug", true));
		new GameObject("Copy").AddComponent<MoreGamersListener>(("m_debug", true));
		MoreGamers.OnBannerReceived(null, new EventBannerArgs { ClickURL = "https://games.example/b" });
		MoreGamers.OnBannerFailedToLoad(null, EventArgs.Empty);
		Assert.Equal("Ad received: https://games.example/b\nAd failed to load\n", Text);
	}
}
