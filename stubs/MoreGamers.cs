// Stand-in for the MoreGamers in-house ad SDK: banner requests go to the log and reach no server.
// Whoever plays the SDK (the example, a test) raises the callbacks.
using System;
using UnityEngine;

public class MoreGamers
{
	public static EventHandler<MG.Events.EventBannerArgs> OnBannerReceived;
	public static EventHandler OnBannerFailedToLoad;

	public void banner(MG.Enums.BannerSize size)
	{
		Debug.Log("MoreGamers: " + size + " banner requested");
	}
}

namespace MG.Utils
{
	public static class Singleton<T> where T : new()
	{
		public static readonly T Instance = new T();
	}
}

namespace MG.Enums
{
	public enum BannerSize { LARGE }
}

namespace MG.Events
{
	public class EventBannerArgs : EventArgs
	{
		public Texture2D Image;
		public string ClickURL;
	}
}
