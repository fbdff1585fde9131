/*
 * Sets up AdMob banner and interstitial ads and i-mobile full-screen and text-popup spots, then
 * serves interstitials from either network at random. Initialize must run first, since every show
 * method returns silently until it has. interstitialShow blocks a second interstitial while one is
 * open, and the stored close callback runs when either network reports that its ad closed.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using Client.Framework;
using Client.Framework.Core;

namespace Client.Framework.Ad
{
	public class AdMob : GameSingleton<AdMob>
	{

		[SerializeField]
		private string ios_Banner = "YOUR_ADMOB_IOS_BANNER_UNIT_ID";
		[SerializeField]
		private string ios_Interstitial = "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";

		[SerializeField]
		private string Android_Banner = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID";
		[SerializeField]
		private string Android_Interstitial = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";

		[SerializeField]
		private string ios_publishId = "YOUR_IMOBILE_PUBLISHER_ID";
		[SerializeField]
		private string ios_mediaId = "YOUR_IMOBILE_IOS_MEDIA_ID";
		[SerializeField]
		private string ios_spotId = "YOUR_IMOBILE_IOS_SPOT_ID";
		[SerializeField]
		private string ios_textPopupSpotId = "YOUR_IMOBILE_IOS_TEXT_POPUP_SPOT_ID";

		[SerializeField]
		private string android_publishId = "YOUR_IMOBILE_PUBLISHER_ID";
		[SerializeField]
		private string android_mediaId = "YOUR_IMOBILE_ANDROID_MEDIA_ID";
		[SerializeField]
		private string android_spotId = "YOUR_IMOBILE_ANDROID_SPOT_ID";
		[SerializeField]
		private string android_textPopupSpotId = "YOUR_IMOBILE_ANDROID_TEXT_POPUP_SPOT_ID";

		private bool initilaized = false;

		private Action onInterstitialClosed = () => {};
		public bool interstitialShow = false;
		public bool adMobInter = false;

		private BannerView banner;	
		private InterstitialAd interstitial;
		private AdRequest request;

		public void Initialize()
		{
			Logger.Log("AdMob.Initialize");

			if (initilaized) {
				return;
			}

			Logger.Log("AdMob.Initialize Define USE_AD_ADMOB");

			RequestBanner();
			RequestInterstitial();

			IMobileSdkAdsUnityPlugin.registerFullScreen(android_publishId, android_mediaId, android_textPopupSpotId);
			IMobileSdkAdsUnityPlugin.start(android_textPopupSpotId);
			// Names this GameObject as the i-mobile observer; imobileSdkAdsSpotDidClose below
			// handles its close event.
			IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);

			IMobileSdkAdsUnityPlugin.registerFullScreen(android_publishId, android_mediaId, android_spotId);
			IMobileSdkAdsUnityPlugin.start(android_spotId);

			initilaized = true;
		}


		public void ShowBanner(bool active)
		{	
			if (!initilaized) {
				return;
			}

			Logger.Log("AdMob.ShowBanner:" + active);

			if (active) {
				// banner exists only after Initialize, hence the guard above.
				banner.Show();
			}else{
				banner.Hide();
			}
		}

		public void ShowTextPopup()
		{
			if(!initilaized)return;
			IMobileSdkAdsUnityPlugin.show(android_textPopupSpotId);
			Logger.Log("ShowTextPopup");
		}

		public void ShowInterstitial(Action onClosed)
		{
			if (!initilaized) {
				return;
			}

			// A second call while an interstitial is open is ignored, and its callback is dropped.
			if (interstitialShow)return;
			
			onInterstitialClosed = onClosed;

			// Rand includes both bounds, so it yields 0..1000, and 501 of those 1001 values go to
			// i-mobile, a near-even split. If the AdMob branch is chosen but its ad is not loaded,
			// nothing is shown, interstitialShow stays false and the callback is stored but not
			// run.
			if (AMath.Rand(0,1000) >= 500) {
				Logger.Log("ShowInterstitial (i-mobile)");
				interstitialShow = true;
				IMobileSdkAdsUnityPlugin.show(android_spotId);
			} else if (interstitial != null && interstitial.IsLoaded()) {
				Logger.Log("ShowInterstitial (AdMob)");
				adMobInter = true;
				interstitialShow = true;
				interstitial.Show();
			} else {
				Debug.Log("Interstitial is not ready yet.");
			}
		}

		/// <summary>
		/// Clears the open flag and runs the caller's close callback.
		/// </summary>
		private void imobileSdkAdsSpotDidClose(string value) 
		{
			Debug.Log("imobile intersticial closed:"+value);
			interstitialShow = false;
			if(onInterstitialClosed != null)onInterstitialClosed();
		}

		private void RequestBanner()
		{
			string adUnitId = Android_Banner;

			Logger.Log("RequestBanner");

			// Create a 320x50 banner at the bottom of the screen.
			banner = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();

			// Load the banner with the request.
			banner.LoadAd(request);
		}

		/// <summary>
		/// Runs when the AdMob interstitial closes. It clears both flags, discards the used ad,
		/// loads a fresh one, then runs the caller's close callback.
		/// </summary>
		public void ReLoadAdMobInterstitial()
		{
			interstitialShow = false;
			adMobInter = false;
			interstitial.Destroy();
			interstitial = null;
			RequestInterstitial();
			
			if(onInterstitialClosed != null)onInterstitialClosed();
		}

		private void RequestInterstitial()
		{
			Logger.Log("AdMob.RequestInterstitial");

			string adUnitId = Android_Interstitial;

			// Initialize an IntjerstitialAd.
			interstitial = new InterstitialAd(adUnitId);
			// A failed load resets the flags so the next ShowInterstitial can try again.
			interstitial.OnAdFailedToLoad+= (object sender, AdFailedToLoadEventArgs e) => {
				interstitialShow = false;
				adMobInter = false;
			};
			interstitial.OnAdClosed+= (object sender, System.EventArgs e) => {
				Logger.Log("AdMob Close Interstitial!!!!");
				ReLoadAdMobInterstitial();
			};

			// Create an empty ad request.
			request = new AdRequest.Builder().Build();
			// Load the interstitial with the request.
			interstitial.LoadAd(request);
		}
	}

}
