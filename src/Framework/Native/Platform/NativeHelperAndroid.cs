/*
 * Implements INativeHelper for the Android target. The notification methods do nothing. Tweet
 * opens a Twitter intent URL that carries the escaped text and link, and one second later it
 * reports "success" to a named scene object whatever the outcome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Client.Framework.Native.Platform
{
		public class NativeHelperAndroid :	 MonoBehaviour, INativeHelper
		{

				public const string targetName = "Android";

				public void SetLocalNotification (string comment, DateTime dateTime)
				{
				}

				public void ClearLocalNitification ()
				{

				}

				public void Tweet (string text, string url, string img_file, string callback_obj, string callback_method)
				{
						StartCoroutine (waitSendMessage (1.0f, callback_obj, callback_method, "success"));
						Application.OpenURL ("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL (text + " " + url));
				}

				/// <summary>
				/// Waits interval seconds, then finds the receiver by name. If no object has that
				/// name, the result is not sent.
				/// </summary>
				IEnumerator waitSendMessage (float interval, string callback_obj, string callback_method, string result)
				{
						yield return new WaitForSeconds (interval);
						GameObject obj = GameObject.Find (callback_obj);
						if (obj != null) {
								obj.SendMessage (callback_method, result);
						}
				}
		}
}
