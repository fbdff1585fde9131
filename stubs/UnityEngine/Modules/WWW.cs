// Stand-in for UnityEngine's WWW and WWWForm (the Unity engine is not available here): real HTTP through
// HttpClient; the request runs in the background and isDone turns true when the answer is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		// UseProxy with no Proxy set takes the system proxy, which on Linux is the http_proxy environment variable.
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = true });

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string failure;

		readonly string url;

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, form.Content()) { }

		WWW(string url, HttpContent content)
		{
			this.url = url;
			Task.Run(() => Fetch(content));
		}

		async Task Fetch(HttpContent content)
		{
			try {
				using (var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content })
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token)) {
					body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		// null while running and after success; the failure or HTTP status otherwise.
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public override bool keepWaiting { get { return !done; } }

		public void Dispose() { cancel.Cancel(); }

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s, Encoding.UTF8); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
	}
}
