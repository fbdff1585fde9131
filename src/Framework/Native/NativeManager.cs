using System;
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Native.Platform;

namespace Client.Framework.Native
{
		/// <summary>
		/// プラットフォームに合ったINativeHelperを付けて呼び出しを渡す
		/// </summary>
		public class NativeManager : GameSingleton<NativeManager>
		{
				private INativeHelper _helper;

				private Action<string> onTweeted;

				private INativeHelper helper
				{
						get
						{
								if (_helper == null) {
										if (Application.platform == RuntimePlatform.Android) {
												_helper = cachedGameObject.AddComponent<NativeHelperAndroid> ();
										} else {
												_helper = cachedGameObject.AddComponent<NativeHelperEditor> ();
										}
								}
								return _helper;
						}
				}

				public void ClearLocalNitification ()
				{
						helper.ClearLocalNitification ();
				}

				/// <summary>
				/// 今からseconds秒後に通知
				/// </summary>
				public void SetLocalNitificationAddTime (string message, int seconds)
				{
						helper.SetLocalNotification (message, DateTime.Now.AddSeconds (seconds));
				}

				/// <summary>
				/// 結果("success"など)はonTweetedに返る
				/// </summary>
				public void Tweet (string text, string url, string imagePath, Action<string> onTweeted)
				{
						this.onTweeted = onTweeted;
						helper.Tweet (text, url, imagePath, cachedGameObject.name, "OnTweeted");
				}

				void OnTweeted (string result)
				{
						if (onTweeted != null) {
								onTweeted (result);
						}
				}
		}
}
