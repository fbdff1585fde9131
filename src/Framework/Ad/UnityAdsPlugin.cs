using System;
using UnityEngine;
using UnityEngine.Advertisements;


namespace Client.Framework.Ad
{
	public class UnityAdsPlugin : AdPlugin
	{

		#pragma warning disable 414
		public override void Initalize()
		{
			
		}
		#pragma warning restore 414

		public override bool IsReady()
		{
			return Advertisement.IsReady();
		}

		public override void Show(Action onFinished)
		{	
			// The callback is stored even when no ad is ready, though it is then never called.
			this.onFinished = onFinished;
			if (IsReady()) {
				ShowOptions options = new ShowOptions();
				options.resultCallback = UnityAdMovieResult;
				Advertisement.Show("rewardedVideoZone", options);
			}
		}

		/// <summary>
		/// Every result tells the controller the video is over; only a fully watched video notifies
		/// the caller.
		/// </summary>
		void UnityAdMovieResult(ShowResult result){
			switch (result)
			{
			case ShowResult.Finished:
				onFinishedForController();
				onFinished();
				break;
			case ShowResult.Skipped:
				onFinishedForController();
				break;
			case ShowResult.Failed:
				onFinishedForController();
				break;
			}
		}

	}
}
