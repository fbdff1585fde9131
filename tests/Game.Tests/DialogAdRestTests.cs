/*
 * Exercises the dialog queue, the video and interstitial ad controllers, the native ad view and
 * the REST client against the stub engine. Scene objects are built by hand and their serialized
 * fields filled through Host.Scenes.Set, then time is advanced with Run or Engine.Step. Every log
 * line goes into one static list that each test starts empty, so assertions can look for messages
 * the code under test writes. The REST test runs a small HTTP server on a loopback socket that
 * answers one path, fails another and never answers a third.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Client.Framework.Ad;
using Client.Framework.Dao;
using Client.Game.Dialog;
using Client.Game.View.Dialog;

namespace Game.Tests
{
	public class DialogAdRestTests : EngineTest
	{
		static Text NewText(string name, GameObject parent)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent.transform);
			return go.AddComponent<Text>();
		}

		// A dialog as the scene holds it: inactive, with its title and message texts.
		static T NewDialog<T>(string name) where T : TextDialog
		{
			var go = new GameObject(name, typeof(RectTransform));
			var dialog = go.AddComponent<T>();
			// Title is the first child, so GetComponentInChildren<Text> on an open dialog returns
			// the title text; the queue test reads the shown titles that way.
			Host.Scenes.Set(dialog, "titleText", NewText("Title", go));
			Host.Scenes.Set(dialog, "messageText", NewText("Message", go));
			go.SetActive(false);
			return dialog;
		}

		// Every log line since the test began (one listener for the whole run).
		static readonly List<string> logs = Listen();

		static List<string> Listen()
		{
			var lines = new List<string>();
			// Only the message text is kept; stack trace and log type are dropped.
			Application.logMessageReceived += (condition, stackTrace, type) => lines.Add(condition);
			return lines;
		}

		public DialogAdRestTests()
		{
			// xUnit creates a new instance for every test, so this clears lines left by earlier
			// tests.
			logs.Clear();
		}

		[Fact]
		public void DialogControllerShowsQueuedDialogsOneAtATimeInOrder()
		{
			var ok = NewDialog<TextDialog>("Ok");
			var yesNo = NewDialog<YesNoDialog>("YesNo");
			var input = NewDialog<InputTextDialog>("Input");
			var field = new GameObject("Field", typeof(RectTransform)).AddComponent<InputField>();
			field.textComponent = NewText("Typed", field.gameObject);
			Host.Scenes.Set(input, "inputField", field);
			Host.Scenes.Set(input, "inputTextField", field.textComponent);
			// The input dialog's fields point at the InputField and its Text children; the typed
			// text is set on the field before OnTextDecide.
			Host.Scenes.Set(input, "defaultTextField", NewText("Default", input.gameObject));
			var controller = new GameObject("DialogController").AddComponent<DialogController>();
			Host.Scenes.Set(controller, "okDialog", ok);
			Host.Scenes.Set(controller, "yesNoDialog", yesNo);
			Host.Scenes.Set(controller, "inputDialog", input);

			var got = new List<string>();
			controller.ShowOkDialog("A", "a", () => got.Add("A"));
			controller.ShowYesNoDialog("B", "b", r => got.Add("B" + r));
			controller.ShowYesNoDialog("C", "c", r => got.Add("C" + r));
			controller.ShowInputDialog("D", "Tama", (r, text) => got.Add("D" + r + text));
			controller.ShowInputDialog("E", "Tama", (r, text) => got.Add("E" + r + text));
			// All five are queued before any frame runs, so the controller is not active yet.
			Assert.False(controller.IsActive());
			// The clicks close the dialogs in queue order: OK, yes, no, decide with Mike typed,
			// then cancel.
			var press = new System.Action[] {
				ok.OnClickedOkButton, yesNo.OnClickedYesButton, yesNo.OnClickedNoButton,
				() => { field.text = "Mike"; input.OnTextDecide(); }, input.OnClickedCancel };
			var shown = new List<string>();
			foreach (System.Action click in press) {
				// Every half second the next dialog must be the only one open; its title is
				// recorded and the click closes it so the controller can show the next.
				Run(0.5f);
				Assert.True(controller.IsActive());
				Assert.Equal(1, new TextDialog[] { ok, yesNo, input }.Count(d => d.gameObject.activeSelf));
				shown.Add(new TextDialog[] { ok, yesNo, input }.First(d => d.gameObject.activeSelf).GetComponentInChildren<Text>().text);
				click();
			}
			Run(0.5f);
			Assert.Equal(new[] { "A", "B", "C", "D", "E" }, shown);
			// Shown again while its hide still runs, a dialog stays open.
			ok.Show("F", "f", null);
			ok.OnClickedOkButton();
			ok.Show("G", "g", null);
			Run(0.5f);
			Assert.True(ok.gameObject.activeSelf);
			// The results are recorded by string concatenation, so B1 and C0 are the yes and no
			// answers and D1Mike is the decided input with its text.
			Assert.Equal(new[] { "A", "B1", "C0", "D1Mike", "E0" }, got);
			// F and G were shown on the dialog directly, so the controller stays inactive.
			Assert.False(controller.IsActive());
		}

		[Fact]
		public void AdVideoControllerRotatesThroughItsNetworks()
		{
			AdVideoController videos = AdVideoController.Instance;
			// Called twice, so the rotation below is checked after a repeated Initialize.
			videos.Initialize();
			videos.Initialize();
			int closed = 0;
			for (int i = 0; i < 3; i++) {
				Assert.True(videos.IsReady());
				videos.Show(() => closed++);
				// playing is false as soon as Show returns, and closed reaches 3 after the loop,
				// one per Show.
				Assert.False(videos.playing);
			}
			Assert.Equal(3, closed);
			// Each log line starting with index: names the network after PliginName: (11
			// characters); the text up to the next space is taken, so the three shows must
			// alternate between the two networks.
			Assert.Equal(new[] { "AppLovinPlugin", "UnityAdsPlugin", "AppLovinPlugin" },
				logs.Where(l => l.StartsWith("index:")).Select(l => l.Substring(l.IndexOf("PliginName:") + 11).Split(' ')[0]));
			// A skipped or failed Unity Ads video ends the play too, without the caller's reward.
			var unityAds = Object.FindObjectOfType<UnityAdsPlugin>();
			foreach (var result in new[] { UnityEngine.Advertisements.ShowResult.Skipped, UnityEngine.Advertisements.ShowResult.Failed }) {
				// playing is forced back on through reflection, then the private result handler is
				// invoked with each result; the callback must not run, so closed stays 3.
				typeof(AdVideoController).GetProperty("playing").SetValue(videos, true);
				typeof(UnityAdsPlugin).GetMethod("UnityAdMovieResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(unityAds, new object[] { result });
				Assert.False(videos.playing);
			}
			Assert.Equal(3, closed);
		}

		[Fact]
		public void AdMobInterstitialTakesTheImobileOrAdMobPathByTheDraw()
		{
			AdMob ads = AdMob.Instance;
			int closed = 0;
			// Before Initialize, ShowInterstitial must not call the callback.
			ads.ShowInterstitial(() => closed++);
			Assert.Equal(0, closed);
			ads.Initialize();
			var paths = new HashSet<string>();
			// Seeds are tried from 0 until both paths have been seen: Range(0, 1001) gives 0 to
			// 1000, and 500 or more selects the first path in the string.
			for (int seed = 0; paths.Count < 2; seed++) {
				// The same draw that ShowInterstitial will make.
				UnityEngine.Random.seed = seed;
				string path = UnityEngine.Random.Range(0, 1001) >= 500 ? "ShowInterstitial (i-mobile)" : "ShowInterstitial (AdMob)";
				// Reset so ShowInterstitial's own draw repeats the number just drawn.
				UnityEngine.Random.seed = seed;
				logs.Clear();
				ads.ShowInterstitial(() => closed++);
				Assert.Contains(path, logs);
				// Both flags are clear again afterwards, and each call reaches its callback once,
				// so after seed 2 closed is 3.
				Assert.False(ads.interstitialShow || ads.adMobInter);
				Assert.Equal(seed + 1, closed);
				paths.Add(path);
			}
			// While one is showing, another is not started.
			ads.interstitialShow = true;
			ads.ShowInterstitial(() => closed += 100);
			// closed below 100 shows the +100 callback never ran.
			Assert.True(closed < 100);
		}

		[Fact]
		public void NativeAdIMobileFillsItsFieldsFromTheAd()
		{
			var panel = new GameObject("AdPanel", typeof(RectTransform));
			var image = new GameObject("AdImage", typeof(RectTransform)).AddComponent<RawImage>();
			image.transform.SetParent(panel.transform);
			// A 2x2 texture is set first so the Null check below shows the ad cleared it.
			image.texture = new Texture2D(2, 2);
			var ad = new GameObject("NativeAd").AddComponent<NativeAdIMobile>();
			var texts = new List<Text>();
			foreach (string field in new[] { "AdTitle", "AdDescription", "AdSponcered" }) {
				Text text = NewText(field, panel);
				text.text = "placeholder";
				Host.Scenes.Set(ad, field, text);
				texts.Add(text);
			}
			Host.Scenes.Set(ad, "AdImage", image);
			// The fields are checked after one engine step, so whatever the ad does on its first
			// frame has run.
			Engine.Step(0.02f);
			Assert.True(panel.activeSelf);
			// The stand-in's ad is blank and comes without an image.
			Assert.All(texts, t => Assert.Equal(string.Empty, t.text));
			Assert.Null(image.texture);
			ad.SetActive(false);
			Assert.False(panel.activeSelf);
		}

		[Fact]
		public void RestGetCallsBackWithTheAnswerOrAfterTheTimeout()
		{
			// Another test's proxy may be set for WWW's client: a local address goes around it.
			var proxy = HttpClient.DefaultProxy as WebProxy;
			// The earlier BypassProxyOnLocal value is kept here and restored in finally.
			bool bypass = proxy != null && proxy.BypassProxyOnLocal;
			if (proxy != null) proxy.BypassProxyOnLocal = true;
			// Port 0 lets the system pick a free port; the URL reads it back from LocalEndpoint.
			var server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			var held = new ConcurrentBag<TcpClient>();
			Task.Run(() => {
				while (true) {
					TcpClient client;
					// Accept throws once server.Stop runs in finally, which ends this loop.
					try { client = server.AcceptTcpClient(); } catch (System.Exception) { return; }
					var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
					string request = reader.ReadLine() ?? string.Empty;
					// Header lines are read until the blank line that ends them, or until the
					// stream ends.
					while (!string.IsNullOrEmpty(reader.ReadLine())) {}
					// A slow request is never answered; its client is kept open so the request can
					// only end by the client's own timeout, and it is closed in finally.
					if (request.Contains("/slow")) {
						held.Add(client);
						continue;
					}
					string status = request.Contains("/hello") ? "200 OK" : "404 Not Found", body = "hotaru";
					// Connection: close and a Content-Length of 6 for hotaru let the client read
					// the whole reply; any path without hello gets 404 with the same body.
					byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
					client.GetStream().Write(answer, 0, answer.Length);
					client.Close();
				}
			});
			try {
				string root = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
				var got = new Dictionary<string, WWW>();
				foreach (string path in new[] { "hello", "missing", "slow" }) {
					Rest.Instance.GET(root + path, www => got[path] = www);
				}
				// At most 400 rounds of 0.05 s of game time, up to 20 s, each with a 25 ms pause
				// so the server thread and the network can progress; the loop ends early once all
				// three callbacks have come.
				for (int i = 0; i < 400 && got.Count < 3; i++) {
					Engine.Step(0.05f);
					Thread.Sleep(25);
				}
				Assert.Equal("hotaru", got["hello"].text);
				Assert.Null(got["hello"].error);
				Assert.StartsWith("404", got["missing"].error);
				// The slow request's callback came without completion, and only after at least 5 s
				// of game time, as Time.time shows.
				Assert.False(got["slow"].isDone);
				Assert.True(Time.time >= 5f);
				// The timed-out request is logged as an error, not as a success.
				Assert.Equal(new[] { "WWW Success: hotaru" }, logs.Where(l => l.StartsWith("WWW Success")));
			} finally {
				server.Stop();
				if (proxy != null) proxy.BypassProxyOnLocal = bypass;
				// Closing the held clients releases the slow connections the server never
				// answered.
				foreach (TcpClient client in held) client.Close();
			}
		}
	}
}
