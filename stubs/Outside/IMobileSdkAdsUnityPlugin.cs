// Stand-in for the i-mobile SDK Unity plugin (IMobileSdkAdsUnityPlugin, IMobileNativeAdObject; not available here).
// Ads show nothing and pay nothing: a started full-screen spot closes at once and tells the observers
// with SendMessage("imobileSdkAdsSpotDidClose", spotId); a started inline spot hands back one blank native ad.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	static readonly HashSet<string> registered = new HashSet<string>(), started = new HashSet<string>();
	static readonly List<string> observers = new List<string>();

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { registered.Add(spotId); }

	public static void registerInline(string publisherId, string mediaId, string spotId) { registered.Add(spotId); }

	public static void start(string spotId) { if (registered.Contains(spotId)) started.Add(spotId); }

	public static void addObserver(string gameObjectName) { if (!observers.Contains(gameObjectName)) observers.Add(gameObjectName); }

	public static void show(string spotId)
	{
		if (!started.Contains(spotId)) return;
		foreach (var name in observers.ToArray())
		{
			GameObject observer = GameObject.Find(name);
			if (observer != null) observer.SendMessage("imobileSdkAdsSpotDidClose", spotId);
		}
	}

	public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> onGetNativeAdData, bool getImage)
	{
		if (started.Contains(spotId)) onGetNativeAdData(new[] { new IMobileNativeAdObject(getImage ? new Texture2D(1, 1) : null) });
	}
}

public class IMobileNativeAdObject
{
	public string AdTitle { get; private set; }
	public string AdDescription { get; private set; }
	public string AdSponserd { get; private set; }
	public Texture2D AdImage { get; private set; }

	public IMobileNativeAdObject(Texture2D image)
	{
		AdTitle = AdDescription = AdSponserd = string.Empty;
		AdImage = image;
	}

	// A stand-in ad leads nowhere when clicked.
	public void setClickListener(GameObject target) {}
}
