/*
 * Editor counterpart of the Android helper with the same behaviour. Notifications are no-ops.
 * Tweet opens a Twitter intent URL in the browser and, after a one-second coroutine, sends
 * "success" to the named callback object.
 */
using UnityEngine;
using System.Collections;

namespace Client.Framework.Native.Platform
{
		public class NativeHelperEditor : MonoBehaviour, INativeHelper
		{

				public const string targetName = "Editor";

				public void SetLocalNotification (string comment, System.DateTime dateTime)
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
				/// The object is looked up only after the delay, so it must exist by then to get
				/// the message.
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
