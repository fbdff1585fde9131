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
using Xunit;
using Host;
using Client.Framework.Ad;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Framework.Resource;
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

		internal static void NoServer() { proxy.Address = new Uri("http://127.0.0.1:" + FreePort()); }

		static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		// The master server stand-in, started once in this process, serves exactly these files from now on.
		internal static void Serve(params string[] nameAndJson)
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

		internal static string Asset(string name) { return Resources.Load<TextAsset>("Texts/Master/" + name).text; }

		// Frames in real time, so that the HTTP answers come in between them.
		internal static void Until(Func<bool> done)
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
		// scene file sets it; the masters are in the heap once Loaded is true.
		static void BootMasters(bool serverMode = true)
		{
			typeof(MasterManager).GetField("serverMode", Any).SetValue(Masters, serverMode);
			typeof(Boot).GetField("isInitialized", Any).SetValue(Boot.Instance, false);
			Boot.Instance.Initialize(null);
			Until(() => Masters.Loaded);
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
			string root = Asset("RootMaster"), changed = "[{\"id\": 7, \"bundle_id\": \"com.example.new\", \"text\": null, \"lot\": 30}]";
			// A failed download keeps no version, so the next sync fetches that master.
			Serve("RootMaster", root);
			BootMasters();
			Assert.Null(Records());

			Restart();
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

			// Another load still running, as while a scene loads its sounds, has the Resources loader answer later;
			// the masters are in the heap when LoadAll reports them loaded.
			Restart();
			typeof(MasterManager).GetField("serverMode", Any).SetValue(Masters, false);
			Masters.Initialize();
			bool? rootLoaded = null;
			Masters.LoadRootMaster(result => rootLoaded = result);
			Until(() => rootLoaded != null);
			GameSingleton<ResourceManager>.Instance.LoadTextAssets(Enumerable.Repeat("Texts/Master/RootMaster", 5).ToArray());
			List<RecommendModel> atLoaded = null;
			Masters.LoadAll(() => atLoaded = Records());
			Until(() => Masters.Loaded);
			Assert.NotNull(atLoaded);
		}

		[Fact]
		public void MasterErrors_NoServerMissingOutsideAndUnknownMasters()
		{
			// No server and no saved copy: the root is reported missing.
			NoServer();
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

	/// <summary>Recommendations as the game shows them: the host's main scene, masters from the server stand-in.</summary>
	public class RecommendationTests : GameTest
	{
		void StartWithServer(Func<bool> loaded)
		{
			Start(true, false);
			Scenes.Set(MasterManager.Instance, "serverMode", true);
			MasterDataTests.Until(() => Main != null && loaded());
		}

		[Fact]
		public void Recommendation_ShowsAnotherAppEachIntervalYesOpensItNoClosesIt()
		{
			var errors = new List<string>();
			Application.LogCallback onLog = (condition, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(condition); };
			Application.logMessageReceived += onLog;
			var output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try {
				MasterDataTests.NoServer();
				StartWithServer(() => true);
				Do("wait 12");
				Assert.DoesNotContain("おすすめ", Screen);

				Engine.Reset();
				MasterDataTests.Serve("RootMaster", MasterDataTests.Asset("RootMaster"), "RecommendMaster", MasterDataTests.Asset("RecommendMaster").Replace("180", "10"));
				StartWithServer(() => MasterManager.Instance.Loaded);
				List<RecommendModel> records = MasterManager.Instance.Get<RecommendMaster>().GetAllRecord<RecommendModel>();
				// Another dialog that is up holds the recommendation back.
				UnityEngine.Object.FindObjectOfType<RecommendManager>().SetOtherDialog(Main.okDialog);
				SceneSingleton<DialogController>.Instance.ShowOkDialog("", "other");
				Do("wait 10");
				Assert.DoesNotContain("おすすめ", Screen);
				Do("press OkButton");
				var shown = new List<RecommendModel>();
				foreach (string button in new[] { "YesButton", "NoButton" }) {
					Do("wait 10");
					Assert.Contains("Title: おすすめ", Screen);
					shown.Add(records.Single(r => Screen.Contains("Message: " + r.text + "\n")));
					output.GetStringBuilder().Clear();
					Do("press " + button, "wait 0.5");
					Assert.DoesNotContain("おすすめ", Screen);
					Assert.Equal(button == "YesButton" ? "OpenURL: " + shown.Last().android_url : "", output.ToString().Trim());
				}
				Assert.Equal(new[] { "com.example.cat", "com.example.fish" }, shown.Select(r => r.bundle_id).OrderBy(id => id));
			} finally {
				Console.SetOut(console);
				Application.logMessageReceived -= onLog;
			}
			Assert.Empty(errors);
		}
	}
}
