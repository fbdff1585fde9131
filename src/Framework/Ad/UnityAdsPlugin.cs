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
		/// Only a fully watched video notifies the controller and the caller. When an ad is skipped
		/// or fails, neither callback runs, so AdVideoController.playing stays true.
		/// </summary>
		void UnityAdMovieResult(ShowResult result){
			switch (result)
			{
			case ShowResult.Finished:
				onFinishedForController();
				onFinished();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
			}
		}

	}
}
