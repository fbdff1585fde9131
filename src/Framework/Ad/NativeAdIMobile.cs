/*
 * Shows one i-mobile native ad in a UI panel, the parent of AdImage. Start hides the panel,
 * registers and starts the inline spot, then requests ad data. The callback reveals the panel,
 * fills the title, description, sponsor text and image from the first ad returned, and makes the
 * image clickable. SetActive toggles the same panel and does nothing when AdImage is unset.
 */
using Client.Framework.Core;
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Client.Framework.Ad
{
	public class NativeAdIMobile : SceneSingleton<NativeAdIMobile>
	{
		[SerializeField]
		private Text AdTitle;
		[SerializeField]
		private Text AdDescription;
		[SerializeField]
		private Text AdSponcered;
		[SerializeField]
		private RawImage AdImage;
		[SerializeField]
		private string partnerId = "YOUR_IMOBILE_PUBLISHER_ID";
		[SerializeField]
		private string mediaId = "YOUR_IMOBILE_NATIVE_MEDIA_ID";
		[SerializeField]
		private string spotId = "YOUR_IMOBILE_NATIVE_SPOT_ID";
		/// <summary>
		/// Nothing reads it.
		/// </summary>
		[SerializeField]
		private float UpdateInterval = 30f;

		public void SetActive(bool active)
		{
			if(AdImage)AdImage.transform.parent.gameObject.SetActive(active);
		}
		void Start()
		{
			if(AdImage)AdImage.transform.parent.gameObject.SetActive(false);
			IMobileSdkAdsUnityPlugin.registerInline(partnerId, mediaId, spotId);
			IMobileSdkAdsUnityPlugin.start(spotId);

			Action<IMobileNativeAdObject[]> getNativeAdDataEvent = (IMobileNativeAdObject[] adArray) =>
			{
				// Requires AdImage to be assigned and at least one ad in adArray.
				AdImage.transform.parent.gameObject.SetActive(true);
				IMobileNativeAdObject adObject = adArray[0];
				if(AdTitle)AdTitle.text = adObject.AdTitle;
				if(AdDescription)AdDescription.text = adObject.AdDescription;
				if(AdSponcered)AdSponcered.text = adObject.AdSponserd;
				if(AdImage)AdImage.texture = adObject.AdImage;
				adObject.setClickListener(AdImage.gameObject);
			};
			IMobileSdkAdsUnityPlugin.getNativeAdData(spotId, getNativeAdDataEvent, false);
		}
	}

}
