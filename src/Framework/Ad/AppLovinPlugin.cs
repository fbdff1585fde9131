/*
 * Wraps the AppLovin rewarded interstitial. Initialize sets up the SDK and preloads an ad, Show
 * plays it when ready, and SDK events sent to this object drive the callbacks.
 */
using System;
using Client.Framework.Core;

namespace Client.Framework.Ad
{
	public class AppLovinPlugin : AdPlugin
	{

		public override void Initalize()
		{
			Logger.Log("AppLovin.Initalize");
			AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
			AppLovin.InitializeSdk();
			// Matches the name AdVideoController gives this plugin's GameObject, so events arrive
			// at onAppLovinEventReceived.
			AppLovin.SetUnityAdListener("AppLovinPlugin");
			AppLovin.LoadRewardedInterstitial();
		}

		public override bool IsReady()
		{
			return AppLovin.IsIncentInterstitialReady();
		}

		public override void Show(Action onFinished)
		{	
			if (IsReady()) {
				Logger.Log("AppLovin.ShowRewardedInterstitial");
				this.onFinished = onFinished;
				AppLovin.ShowRewardedInterstitial();
			}else{

			}
		}

		#pragma warning disable 414
		void onAppLovinEventReceived(String ev)
		{
			Logger.Log("AppLovin.onAppLovinEventReceived:" + ev);

			if ( ev.Contains("REWARDAPPROVEDINFO") )
			{
				// Fields are split on '|', with the amount at index 1 and the currency at index 2.
				// The controller is told the video ended before the caller's reward callback runs.
				String[] evs = ev.Split('|');
				
				double amount = double.Parse( evs[1], System.Globalization.CultureInfo.InvariantCulture );
				String currency = evs[2];
				onFinishedForController();
				if (onFinished != null) {
					onFinished();
				}
			}
			else if ( ev.Contains("HIDDENREWARDED") )
			{
				// Loads the next ad once the rewarded one is hidden.
				AppLovin.LoadRewardedInterstitial();
			}
			else
			{
			}
		}
		#pragma warning restore 414
	}

}
