// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, not available here).
// Ads show nothing and pay nothing: a banner only keeps its state, an interstitial loads at once and closes at once.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();	// 320x50
		AdSize() {}
	}

	public class AdRequest
	{
		AdRequest() {}

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class BannerView
	{
		bool loaded;

		// Whether the banner is on screen (after LoadAd and Show, until Hide).
		public bool IsVisible { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {}

		// A loaded banner shows itself, as the plugin's does.
		public void LoadAd(AdRequest request) { loaded = IsVisible = request != null; }
		public void Show() { IsVisible = loaded; }
		public void Hide() { IsVisible = false; }
	}

	public class InterstitialAd
	{
		bool loaded, destroyed;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) {}

		public void LoadAd(AdRequest request)
		{
			loaded = request != null && !destroyed;
			if (!loaded && OnAdFailedToLoad != null)
				OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = destroyed ? "The ad was destroyed." : "No request." });
		}

		public bool IsLoaded() { return loaded; }

		// An interstitial is shown once: it closes at once.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; destroyed = true; }
	}
}
