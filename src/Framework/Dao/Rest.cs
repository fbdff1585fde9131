/*
 * Sends HTTP GET and POST requests with Unity's WWW and, in a coroutine, waits up to TIME_OUT
 * seconds for each before handing the WWW to the callback. The callback runs whether the request
 * succeeded, failed or timed out, so callers must check isDone and error themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Client.Framework.Core;

namespace Client.Framework.Dao
{
	class Rest : GameSingleton<Rest>
	{
		const float TIME_OUT = 5.0f;

		public Rest()
		{}

		public WWW GET( string url, Action<WWW> callback )
		{
			WWW www = new WWW(url);
			StartCoroutine( WaitForRequest(www, callback) );
			// The WWW is returned at once, while the request is still running.
			return www;
		}

		public WWW POST( string url, Dictionary<string,string> post, Action<WWW> callback )
		{
			WWWForm form = new WWWForm();
			foreach( KeyValuePair<string, string> post_arg in post )
			{
				form.AddField( post_arg.Key, post_arg.Value );
			}
			WWW www = new WWW(url, form);
			StartCoroutine( WaitForRequest(www,callback) );
			return www;
		}

		private IEnumerator WaitForRequest(WWW www, Action<WWW> callback)
		{
			//	通信のタイムアウトを見る、今のところ変わらない
			yield return StartCoroutine( ResponceCheckForTimeOutWWW(www, TIME_OUT) );
			// A timed-out request is not done and counts as an error.
			if (www.isDone && www.error == null)
			{
				Debug.Log("WWW Success: " + www.text);
			} 
			else 
			{
				Debug.Log("WWW Error: "+ www.error);
			}

			if( callback != null ) callback(www);
		}

		private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout) 
		{
			// Time.time is scaled game time, so a time scale of 0 stops the timeout clock.
			float requestTime = Time.time;
			while (!www.isDone) 
			{
				if (Time.time - requestTime < timeout)
					yield return null;
				else
				{
					Debug.LogWarning("TimeOut"); 
					break;
				}
			}
			yield return null;
		}
	}
}
