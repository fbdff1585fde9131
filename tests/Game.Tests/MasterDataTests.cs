using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Client.Framework.Ad;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Game.Dialog;
using Client.Game.Model.Master;

namespace Game.Tests
{
	public class MasterDataTests : EngineTest
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// WWW's one HttpClient takes its proxy at its first request, so the proxy is fixed before any test runs and
		// pointed where each test needs it (no address: direct, as without http_proxy).
		static readonly WebProxy proxy = new WebProxy();
		static string served;
		static int port;

		[ModuleInitializer]
		internal static void UseTestProxy() { HttpClient.DefaultProxy = proxy; }

		static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		// The master server stand-in, started once in this process, serves exactly these files from now on.
		static void Serve(params string[] nameAndJson)
		{
			if (served == null) {
				served = Directory.CreateTempSubdirectory("masters").FullName;
				port = FreePort();
				MethodInfo main = Assembly.Load("MasterServer").EntryPoint;
				new Thread(() => main.Invoke(null, new object[] { new[] { "--port", port.ToString(), "--dir", served } })) { IsBackground = true }.Start();
				for (int i = 0; ; i++) {
					try { new TcpClient("127.0.0.1", port).Dispose(); break; } catch (SocketException) when (i < 200) { Thread.Sleep(20); }
				}
			}
			foreach (string f in Directory.GetFiles(served)) File.Delete(f);
			for (int i = 0; i < nameAndJson.Length; i += 2) File.WriteAllText(Path.Combine(served, nameAndJson[i] + ".json"), nameAndJson[i + 1]);
			proxy.Address = new Uri("http://127.0.0.1:" + port);
		}

		static string Asset(string name) { return Resources.Load<TextAsset>("Texts/Master/" + name).text; }

		// Frames in real time, so that the HTTP answers come in between them.
		static void Until(Func<bool> done)
		{
			for (int i = 0; i < 1000 && !done(); i++) {
				Engine.Step(0.01f);
				Thread.Sleep(5);
			}
		}

		static MasterManager Masters { get { return GameSingleton<MasterManager>.Instance; } }

		static List<RecommendModel> Records()
		{
			RecommendMaster master = Masters.Get<RecommendMaster>();
			return master == null ? null : master.GetAllRecord<RecommendModel>();
		}

		// A boot of the game (Boot runs once a process, so it is made new), MasterManager's serverMode set as the
		// scene file sets it.
		static void BootMasters(bool serverMode = true)
		{
			typeof(MasterManager).GetField("serverMode", Any).SetValue(Masters, serverMode);
			typeof(Boot).GetField("isInitialized", Any).SetValue(Boot.Instance, false);
			Boot.Instance.Initialize(null);
			Until(() => Records() != null);
		}

		// A new run of the game on the same device: new objects and heap, the saved data kept.
		static void Restart()
		{
			Engine.Reset();
			Heap.Instance.AllClear();
		}

		static void AssertAssetMasters()
		{
			Assert.Equal(new[] { "com.obvotix.Fox", "com.example.cat", "com.example.fish" }, Records().Select(r => r.bundle_id));
			Assert.Equal(new[] { 180, 1, 1 }, Records().Select(r => r.lot));
		}

		[Fact]
		public void ServerMode_LoadsEveryMasterAndFetchesOnlyChangedVersions()
		{
			string root = Asset("RootMaster"), changed = "[{\"id\": 7, \"bundle_id\": \"com.example.new\", \"lot\": 30}]";
			Serve("RootMaster", root, "RecommendMaster", Asset("RecommendMaster"));
			BootMasters();
			AssertAssetMasters();
			Assert.Equal(180f, typeof(RecommendManager).GetField("interval", Any).GetValue(SceneSingleton<RecommendManager>.Instance));

			// Same version on the server: the saved copy is kept although the server's differs.
			Restart();
			Serve("RootMaster", root, "RecommendMaster", changed);
			BootMasters();
			AssertAssetMasters();

			// A new version in the root list fetched again: the new one is fetched.
			Restart();
			Serve("RootMaster", root.Replace("\"version\": 1", "\"version\": 2"), "RecommendMaster", changed);
			BootMasters();
			Assert.Equal("com.example.new", Records().Single().bundle_id);
		}

		[Fact]
		public void ResourcesMode_LoadsMastersFromAssets()
		{
			Serve();
			BootMasters(false);
			AssertAssetMasters();
			Assert.False(Directory.Exists(Path.Combine(dataPath, "Master")));
		}

		static YesNoDialog Dialog(string name, bool active)
		{
			var go = new GameObject(name, typeof(RectTransform), typeof(Image));
			var dialog = go.AddComponent<YesNoDialog>();
			foreach (string f in new[] { "titleText", "messageText" }) {
				var text = new GameObject(f, typeof(RectTransform), typeof(Text));
				text.transform.SetParent(go.transform);
				typeof(TextDialog).GetField(f, Any).SetValue(dialog, text.GetComponent<Text>());
			}
			go.SetActive(active);
			return dialog;
		}

		[Fact]
		public void Recommendation_ShowsAnotherAppEachIntervalAndYesOpensIt()
		{
			var dialog = Dialog("RecommendDialog", false);
			var other = Dialog("OtherDialog", true);
			var manager = new GameObject("RecommendManager").AddComponent<RecommendManager>();
			typeof(RecommendManager).GetField("dialog", Any).SetValue(manager, dialog);
			manager.SetOtherDialog(other);
			Serve("RootMaster", Asset("RootMaster"), "RecommendMaster", Asset("RecommendMaster").Replace("180", "10"));
			BootMasters();
			Text message = dialog.GetComponentsInChildren<Text>(true)[1];

			Run(12f);
			Assert.False(dialog.IsActive());

			other.gameObject.SetActive(false);
			UnityEngine.Random.seed = 1;
			var shown = new List<string>();
			for (int i = 0; i < 4; i++) {
				Run(10f);
				Assert.True(dialog.IsActive());
				RecommendModel model = Records().Single(r => r.text == message.text);
				Assert.NotEqual(shown.LastOrDefault(), model.bundle_id);
				shown.Add(model.bundle_id);
				var output = new StringWriter();
				TextWriter console = Console.Out;
				Console.SetOut(output);
				try {
					dialog.OnClickedYesButton();
				} finally {
					Console.SetOut(console);
				}
				Assert.Equal("OpenURL: " + model.android_url, output.ToString().Trim());
				Run(1f);
				Assert.False(dialog.IsActive());
			}
			Assert.Equal(new[] { "com.example.cat", "com.example.fish" }, shown.Distinct().OrderBy(s => s));
		}

		[Fact]
		public void MasterErrors_NoServerMissingOutsideAndUnknownMasters()
		{
			// No server and no saved copy: the root is reported missing.
			proxy.Address = new Uri("http://127.0.0.1:" + FreePort());
			bool? rootLoaded = null;
			Masters.Initialize();
			Masters.LoadRootMaster(result => rootLoaded = result);
			Until(() => rootLoaded != null);
			Assert.False(rootLoaded);

			// The server answers "RecommendMaster#/../../Evil" as RecommendMaster (the fragment is not sent), but
			// locally it resolves outside the master folder.
			var errors = new List<string>();
			Application.LogCallback onLog = (condition, stack, type) => { if (type != LogType.Log && type != LogType.Warning) errors.Add(condition); };
			Application.logMessageReceived += onLog;
			Serve("RootMaster", "[{\"id\": 1, \"master_name\": \"Missing\", \"version\": 1}, {\"id\": 2, \"master_name\": \"RecommendMaster#/../../Evil\", \"version\": 1},"
				+ " {\"id\": 3, \"master_name\": \"RecommendMaster\", \"version\": 1}, {\"id\": 4, \"master_name\": \"Unknown\", \"version\": 1}]",
				"RecommendMaster", Asset("RecommendMaster"), "Unknown", "[{\"id\": 1}]");
			BootMasters();
			Until(() => errors.Count > 0);
			Application.logMessageReceived -= onLog;

			AssertAssetMasters();
			Assert.Empty(Directory.GetFiles(dataPath, "Evil*", SearchOption.AllDirectories));
			Assert.Contains("Unknown Classが定義されてない", errors[0]);
			Assert.DoesNotContain(errors, e => e.Contains("Missing") || e.Contains("Evil"));
		}
	}
}
