// Stand-in for the AdMob plug-in: requests go to the log and reach no ad network. Whoever plays
// the network and the player (the example, a test) raises the callbacks.
using System;
using UnityEngine;

public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance()
	{
		return instance;
	}

	public void LoadInterstitialAd(bool flag)
	{
		Debug.Log("AdMob: interstitial requested");
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("AdMob: interstitial shown");
	}
}

public static class AdmobAdAgent
{
	public static Action<string> OnFailedToReceiveAdInterstitial;
	public static Action OnReceiveAdInterstitial;
	public static Action OnDismissScreenInterstitial;
	public static Action OnLeaveApplicationInterstitial;
}
