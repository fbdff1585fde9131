// Stand-in for the AppLovin Unity plugin (AppLovin, not available here). Rewarded ads show nothing and pay nothing:
// after LoadRewardedInterstitial an ad is ready; showing it sends the listener object "onAppLovinEventReceived"
// with a zero reward event and then with HIDDENREWARDED, as the plugin's events arrive.
using UnityEngine;

public static class AppLovin
{
	static bool initialized, ready;
	static string listener;

	public static void SetSdkKey(string sdkKey) {}

	public static void InitializeSdk() { initialized = true; }

	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	public static void LoadRewardedInterstitial() { ready = initialized; }

	public static bool IsIncentInterstitialReady() { return ready; }

	public static void ShowRewardedInterstitial()
	{
		if (!ready) return;
		ready = false;
		Send("REWARDAPPROVEDINFO|0|");
		Send("HIDDENREWARDED");
	}

	static void Send(string ev)
	{
		GameObject target = listener == null ? null : GameObject.Find(listener);
		if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
	}
}
