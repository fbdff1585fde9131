/*
 * Drives the whole game through HostConsole the way a player would, then reads the screen text and
 * saved values back. Start clears Boot's once-a-process flag, switches masters to local data,
 * installs the scenes and loads BootScene; after that the console's wait, press, tap, type, gui,
 * pause and resume commands move frames and act on buttons. GameTest holds the helpers the tests
 * share: reading private fields by name, measuring height beyond what the clock gives, moving the
 * in-memory or saved update time back, counting pooled copies, and putting a recorder in place of
 * the native helper. Each GamePlayTests test starts the game and checks one player action from
 * input to screen, sound, saved data or native call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Client.Framework.Ad;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Framework.DebugSystem;
using Client.Framework.Native;
using Client.Framework.Scene;
using Client.Framework.Scene.SceneTransitions;
using Client.Framework.Sounds;
using Client.Framework.View;
using Client.Game;
using Client.Game.Dialog;
using Client.Game.Model;
using Client.Game.Scene.Main;
using Client.Game.Scene.Main.State;
using Client.Game.View;
using Host;

namespace Game.Tests
{
	/// <summary>
	/// The game as the host joins it: the boot scene, fixed 1/30 s frames, commands, screen text. Growth follows
	/// the wall clock, so time away is made by moving the saved or loaded update time back.
	/// </summary>
	public abstract class GameTest : EngineTest
	{
		/// <summary>
		/// Each test instance gets its own console, and every command and screen read goes through
		/// it.
		/// </summary>
		protected readonly HostConsole host = new HostConsole(false);

		protected static object Get(object target, string field)
		{
			// Reads a field by name through Scenes.Field, so the tests can check private state
			// such as a fade alpha or the current FSM state.
			return Scenes.Field(target, field).GetValue(target);
		}

		/// <summary>Starts as the host does; Boot runs once a process, so it is made new for each start. Masters come
		/// from Resources: no request is left running into other tests.</summary>
		protected void Start(bool tutorialDone = true, bool run = true)
		{
			Scenes.Set(Client.Framework.Core.Boot.Instance, "isInitialized", false);
			Scenes.Set(MasterManager.Instance, "serverMode", false);
			// Saving the tutorial as done skips it; with false, whatever value is already saved
			// stays in place.
			if (tutorialDone) UserData.Instance.SetInt(GameConfig.SaveKey.Tutorial.ToString(), 1);
			Scenes.Install();
			Application.LoadLevel("BootScene");
			// Boot fades into MainScene after about 40 to 50 frames of 1/30 s, so 2.5 s leaves the
			// new scene running with the fade finished.
			if (run) host.Execute("wait 2.5");
		}

		/// <summary>A later start: the engine goes, the saved file stays.</summary>
		protected void Restart()
		{
			Engine.Reset();
			Start(false);
		}

		protected static MainScene Main { get { return UnityEngine.Object.FindObjectOfType<MainScene>(); } }

		protected string Screen { get { return host.Screen(); } }

		protected void Do(params string[] commands) { foreach (string c in commands) host.Execute(c); }

		protected static int SavedInt(GameConfig.SaveKey key) { return UserData.Instance.GetInt(key.ToString(), 0); }

		/// <summary>Height beyond what the clock gives (10 a second), so growth by other means can be measured.</summary>
		protected static long Base()
		{
			long t; int h;
			// The time and the height are read again until the Unix second holds steady across
			// both reads, so they belong to the same second.
			do { t = Utility.GetUnixTime(); h = Main.paramRepository.GetCurrentHeight(); } while (t != Utility.GetUnixTime());
			// Subtracting 10 per elapsed second leaves only the height from other sources, so one
			// tap worth a second shows up as a change of 10.
			return h - t * GameConfig.HEIGHT_ADD_PARAM;
		}

		/// <summary>
		/// This changes only the running model, which the next update uses; SavedAway changes the
		/// saved model that the next start reads.
		/// </summary>
		protected static void Away(int seconds) { Main.paramRepository.timeModel.lastUpdateTime -= seconds; }

		protected static void SavedAway(int seconds)
		{
			GrowthTimeModel time = GrowthTimeModel.Load(0);
			time.lastUpdateTime -= seconds;
			time.Save();
		}

		protected static List<string> Pooled(string prefix)
		{
			// Every child of the pool whose name has the prefix is counted, active or not, so the
			// count grows only when a new copy is made.
			return Main.objectPool.transform.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith(prefix)).ToList();
		}

		/// <summary>Fireworks stay up for the test so that each one fired can be counted.</summary>
		protected static void LongFireworks()
		{
			// With offTime at 100 s, each firework stays active, so the pool cannot reuse it and
			// every one fired adds a new copy.
			foreach (GameObject prefab in Main.hanabiPrefabList) Scenes.Set(prefab.GetComponent<ActiveOFFTimer>(), "offTime", 100f);
		}

		protected static AudioSource[] Sources { get { return SoundManager.Instance.GetComponents<AudioSource>(); } }

		/// <summary>
		/// Sound effects are the non-looping sources that have a clip; the background music source
		/// loops.
		/// </summary>
		protected static IEnumerable<string> SEClips { get { return Sources.Where(s => !s.loop && s.clip != null).Select(s => s.clip.name); } }

		protected class NativeRecorder : MonoBehaviour, INativeHelper
		{
			public List<string> calls = new List<string>();
			public DateTime when;
			/// <summary>
			/// Only the comment text is kept in calls, and the time of the latest notification is
			/// kept in when.
			/// </summary>
			public void SetLocalNotification(string comment, DateTime dateTime) { calls.Add(comment); when = dateTime; }
			public void ClearLocalNitification() { calls.Add("clear"); }
			public void Tweet(string text, string url, string img_file, string callback_obj, string callback_method) {}
		}

		protected static NativeRecorder RecordNative()
		{
			var native = new GameObject("Native").AddComponent<NativeRecorder>();
			// Pause and resume then reach the recorder in place of the platform helper.
			Scenes.Set(NativeManager.Instance, "_helper", native);
			return native;
		}
	}

	/// <summary>One test for each thing the player does, through the scenes as the host builds them.</summary>
	public class GamePlayTests : GameTest
	{
		[Fact]
		public void BootSetsDefaultsInitialisesAdsAndFadesIntoTheMainScene()
		{
			// Neither the tutorial flag nor the boot wait is applied, so the frames can be counted
			// from the very start of boot.
			Start(false, false);
			var frames = new List<KeyValuePair<string, float>>();
			// 75 frames of 1/30 s are 2.5 s, recording the scene name and fade alpha after each
			// one.
			for (int i = 0; i < 75; i++) {
				Engine.Step(1f / 30f);
				SceneTransition fade = SceneManager.Instance.GetTransition("ColorFadeTransition");
				frames.Add(new KeyValuePair<string, float>(Application.loadedLevelName, (float)Get(fade, "fadeAlpha")));
			}
			int load = frames.FindIndex(f => f.Key == "MainScene");
			Assert.InRange(load, 40, 50);
			// At frame 25 the fade has not started; alpha reaches 1 on the frame the main scene
			// loads and then only falls, back to 0.
			Assert.Equal(0f, frames[25].Value);
			Assert.True(frames[load - 1].Value < 1f);
			Assert.Equal(1f, frames[load].Value);
			Assert.Equal(0f, frames.Last().Value);
			for (int i = load + 2; i < frames.Count; i++) Assert.True(frames[i].Value <= frames[i - 1].Value);

			Assert.Equal(0.5f, SoundManager.Instance.volume.SE);
			Assert.Equal(0.5f, SoundManager.Instance.volume.BGM);
			foreach (string key in new[] { "CurrentAchievementIndex", "AchievementBGM", "AchievementHanabi" }) {
				Assert.True(UserData.Instance.HasKey(key));
				Assert.Equal(0, UserData.Instance.GetInt(key));
			}
			Assert.True((bool)Get(AdMob.Instance, "initilaized"));
			Assert.True(((GoogleMobileAds.Api.BannerView)Get(AdMob.Instance, "banner")).IsVisible);
			Assert.True(AdVideoController.Instance.IsReady());

			// A second Load during the fade-out loads the scene at once, and only once.
			SceneManager.Instance.Load("MainScene");
			// After 0.4 s the fade-out is under way, and the second Load comes during it.
			Run(0.4f, 1f / 30f);
			SceneManager.Instance.Load("MainScene");
			MainScene loaded = Main;
			Run(2f, 1f / 30f);
			// The MainScene found at once must still be the one present two seconds later, so no
			// second load took place.
			Assert.Same(loaded, Main);

			// Only the first launch sets the defaults.
			SoundManager.Instance.volume.SE = 0.75f;
			SoundManager.Instance.volume.Mute = true;
			Restart();
			Assert.Equal(0.75f, SoundManager.Instance.volume.SE);
			Assert.True(SoundManager.Instance.volume.Mute);
			// StartUp counts launches, giving 2 after one restart.
			Assert.Equal(2, SavedInt(GameConfig.SaveKey.StartUp));
		}

		[Fact]
		public void VillageStartShowsTheVillageAndLaterStartsReportTimeAway()
		{
			// The start day is saved under one locale (its own calendar and date form) and read under another.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("th-TH");
			try {
				Start();
			} finally {
				CultureInfo.CurrentCulture = culture;
			}
			string screen = Screen;
			foreach (string line in new[] { "VillageName: ホタルの里", "Count: 9 匹", "Dust: 30 %", "[DustButton]", "[MenuButton]", "[TwitterButton]", "field: 6 dust", "BGM: morionagarerukawa (volume 50%)" }) {
				Assert.Contains(line, screen);
			}
			Assert.Matches("Time: 0:3[0-6]", screen);
			// The firefly particle count matches the 9 shown on screen.
			Assert.Equal(9, Main.firefly.maxParticles);

			SavedAway(3600);
			Restart();
			// One hour away adds two fireflies, 9 to 11, and the welcome-back dialog says so.
			Assert.Contains("Title: 【おかえりなさい！】 / Message: 前回からホタルが2匹増えました！", Screen.Replace("\n", " / "));
			Assert.Contains("Count: 11 匹", Screen);
			Assert.InRange((int)Get(Main, "totalDays"), 1, 2);

			// 200000 s away, over two days, brings the worsened-environment dialog, in which the
			// fireflies fall.
			SavedAway(200000);
			Restart();
			Assert.Contains("Title: 【環境悪化】", Screen);
			Assert.Contains("減ってしまいました", Screen);
		}

		[Fact]
		public void TutorialWaitsForCleaningThenTwoMoreDialogsAndIsSaved()
		{
			Start(false);
			Assert.Contains("掃除ボタンを押してゴミを0%にしましょう", Screen);
			Do("press OkButton", "wait 1");
			Assert.DoesNotContain("Message:", Screen);
			// Six presses at 5% each clear the starting 30% of dust.
			for (int i = 0; i < 6; i++) host.Execute("press DustButton");
			Assert.Contains("ゴミがなくなりました！", Screen);
			// The tutorial is not saved as done until the last dialog is closed.
			Assert.Equal(0, SavedInt(GameConfig.SaveKey.Tutorial));
			Do("press OkButton");
			Assert.Contains("3日に1度は掃除を", Screen);
			Do("press OkButton");
			Assert.Equal(1, SavedInt(GameConfig.SaveKey.Tutorial));
			Assert.IsType<SceneIdle>(Get(Main.fsmController, "currentState"));

			Restart();
			Assert.IsType<SceneIdle>(Get(Main.fsmController, "currentState"));
			Assert.DoesNotContain("【チュートリアル】", Screen);
		}

		[Fact]
		public void GrowthFollowsTheClockFiresFireworksUnlocksMilestonesAndLaysDust()
		{
			Start();
			LongFireworks();
			// 60 s of growth at 10 a second lifts the count from 9 to 10, reaching the first
			// milestone.
			Away(60);
			Do("wait 0.1");
			string screen = Screen.Replace("\n", " / ");
			Assert.Contains("Count: 10 匹", screen);
			Assert.Matches("Time: 29:[23]", screen);
			Assert.Contains("Message: ホタルが10匹になりました！ / 新しい花火1を獲得しました！ / 次は20匹を目指しましょう！", screen);
			Assert.Equal(1, SavedInt(GameConfig.SaveKey.AchievementHanabi));
			// Reaching the milestone fires exactly one firework.
			Assert.Single(Pooled("Hanabi"));
			// After the milestone: ten more, of the unlocked kinds.
			Do("press OkButton", "wait 10");
			// Ten more are fired over ten seconds, making eleven copies, all of kind 0 or the
			// newly unlocked kind 1.
			Assert.Equal(11, Pooled("Hanabi").Count);
			Assert.All(Pooled("Hanabi"), n => Assert.Matches("^Hanabi[01]", n));

			// 42 units of hunger show as 42% dust and put 9 dust objects on the field, against 6
			// at 30%.
			Main.paramRepository.UpdateHungry(42 * GameConfig.HUNGRY_UNIT);
			Do("wait 0.1");
			Assert.Contains("Dust: 42 %", Screen);
			Assert.Contains("field: 9 dust", Screen);
		}

		[Fact]
		public void TapGrowsOneSecondPlaysTheEffectAndStarsThenAFirework()
		{
			Start();
			long before = Base();
			Do("tap 320 568");
			// One tap is worth one second of growth, that is 10 in height.
			Assert.Equal(10, Base() - before);
			Assert.Contains("1 tap effects", Screen);
			Assert.Single(Pooled("Star"));
			int taps = 1;
			while (Pooled("Hanabi").Count == 0 && taps < 40) {
				Do("tap 100 200");
				taps++;
			}
			// Taps go on until the first firework, which must come after between 10 and 30 taps,
			// be of kind 0 and play its sound.
			Assert.InRange(taps, 10, 30);
			Assert.Matches("^Hanabi0", Pooled("Hanabi").Single());
			Assert.Contains("hanabi0", SEClips);
		}

		[Fact]
		public void CleanButtonTakesFivePercentAndTheOldestDustAndHidesAtZero()
		{
			Start();
			Assert.Contains("field: 6 dust", Screen);
			// Element 0 is the oldest dust, which one press must hide first.
			Dust oldest = ((List<Dust>)Get(Main, "dustObjectList"))[0];
			Do("press DustButton", "wait 0.3");
			// One press takes 5%, 30 to 25, and removes one dust object, 6 to 5.
			Assert.Contains("Dust: 25 %", Screen);
			Assert.Contains("field: 5 dust", Screen);
			Assert.False(oldest.gameObject.activeSelf);
			for (int i = 0; i < 5; i++) host.Execute("press DustButton");
			Do("wait 0.3");
			Assert.Contains("Dust: 0 %", Screen);
			Assert.Contains("field: 0 dust", Screen);
			// At 0% the clean button is no longer shown.
			Assert.DoesNotContain("[DustButton]", Screen);
		}

		[Fact]
		public void MovieButtonPlaysTheVideoAndOkAdvancesGrowthByTheTimeNamed()
		{
			Start();
			// The dust is cleared first and the milestone dialog closed, then after 5.5 s the
			// movie button must be shown.
			for (int i = 0; i < 6; i++) host.Execute("press DustButton");
			Away(60);
			Do("wait 0.1", "press OkButton", "wait 5.5");
			Assert.Contains("[MovieButton]", Screen);
			Do("press MovieButton");
			Assert.Contains("Title: 【時間短縮】", Screen);
			int minutes = int.Parse(Regex.Match(Screen, "時間を(\\d+)分短縮しました！").Groups[1].Value);
			Assert.InRange(minutes, 60, 120);
			long before = Base();
			Do("press OkButton");
			// Each minute is 60 s at 10 a second, 600 in height; the extra 599 allows for the
			// clock second turning during the read.
			Assert.InRange(Base() - before, minutes * 600, minutes * 600 + 599);
			// The time of the movie is saved as the current Unix time.
			Assert.InRange(Utility.GetUnixTime() - SavedInt(GameConfig.SaveKey.MovieTime), 0, 2);
			Assert.DoesNotContain("[MovieButton]", Screen);
			Assert.False(AdVideoController.Instance.playing);
		}

		[Fact]
		public void InterstitialAfterThreeMinutesWithoutDialogsGivesTwoMinutes()
		{
			Start();
			// An open dialog holds back the interstitial even though 181 s, over three minutes,
			// have passed since the last one.
			DialogController.Instance.ShowOkDialog("", "other");
			UserData.Instance.SetInt("InterstitialTime", (int)Utility.GetUnixTime() - 181);
			Do("wait 1.5");
			Assert.DoesNotContain("短縮", Screen);
			// The check runs once a wall-clock second; the fixed frames are faster than that.
			Do("press OkButton");
			// Zeroing currentAdTime makes the check run on the next frame.
			Scenes.Set(Main, "currentAdTime", 0);
			Do("wait 0.1");
			Assert.Contains("Message: 時間を2分短縮しました!", Screen);
			long before = Base();
			Do("press OkButton");
			// Two minutes are 120 s at 10 a second, 1200 in height, and the interstitial time is
			// saved as now.
			Assert.Equal(1200, Base() - before);
			Assert.InRange(Utility.GetUnixTime() - UserData.Instance.GetInt("InterstitialTime"), 0, 2);
		}

		[Fact]
		public void MenuOpensOnlyWithoutOtherDialogsShowsSettingsAndCloses()
		{
			Start();
			DialogController.Instance.ShowOkDialog("", "other");
			Do("wait 0.1", "press MenuButton");
			// With another dialog open the menu does not open.
			Assert.DoesNotContain("SEVolumeText", Screen);
			Do("press OkButton", "press MenuButton");
			string screen = Screen;
			foreach (string line in new[] { "SEVolumeText: SE: 50%", "BGMVolumeText: BGM: 50%", "BGMText: 曲名: 森を流れる川", "AchievementText: 達成率: 花火 1/13 BGM 1/12", "[NameButton]", "[CloseButton]" }) {
				Assert.Contains(line, screen);
			}
			Do("press CloseButton");
			Assert.DoesNotContain("SEVolumeText", Screen);

			// Opened again with an open clip that ends with AnimationEnd, the menu stays open.
			AnimationClipRegistry.Register("Open", 0.3f, "AnimationEnd");
			try {
				Do("press MenuButton", "wait 1");
				Assert.Contains("SEVolumeText", Screen);
			} finally {
				// The plain clip is put back even when the check fails, so later tests get the
				// usual open animation.
				AnimationClipRegistry.Register("Open", 0.3f);
			}
		}

		[Fact]
		public void RenameSavesOnDecideKeepsTheNameOnEmptyAndOnCancel()
		{
			Start();
			Do("press MenuButton", "press NameButton", "type ホタル村", "press DecideButton");
			Assert.Contains("VillageName: ホタル村", Screen);
			Assert.Equal("ホタル村", UserData.Instance.GetString("Name"));
			Do("press NameButton");
			Assert.Contains("InputText: ホタル村", Screen);
			// An empty name is not taken, and a name typed before Cancel is dropped.
			Do("type ", "press DecideButton", "press NameButton", "type 別の里", "press CancelButton");
			Assert.Contains("VillageName: ホタル村", Screen);
			Assert.Equal("ホタル村", UserData.Instance.GetString("Name"));
		}

		[Fact]
		public void VolumeButtonsStepByAQuarterWrapSaveAndApply()
		{
			Start();
			Do("press MenuButton", "press SEButton");
			// Each press adds 25%, so 50 goes to 75, then 100, then wraps to 0.
			Assert.Contains("SE: 75%", Screen);
			Assert.All(Sources.Where(s => !s.loop), s => Assert.Equal(0.75f, s.volume));
			Do("press SEButton", "press SEButton");
			Assert.Contains("SE: 0%", Screen);
			Assert.Equal(0, UserData.Instance.GetInt("SEVolume"));
			Assert.All(Sources.Where(s => !s.loop), s => Assert.Equal(0f, s.volume));
			Do("press BGMVolumeButton");
			Assert.Contains("BGM: 75%", Screen);
			Assert.Contains("BGM: morionagarerukawa (volume 75%)", Screen);
			// Volumes are saved as whole percentages and applied to the sources at once.
			Assert.Equal(75, UserData.Instance.GetInt("BGMVolume"));
		}

		[Fact]
		public void BgmButtonCyclesUnlockedTracksAndAutoPlaysAndSaves()
		{
			Start();
			// With AchievementBGM at 1 a second track is unlocked, so the cycle runs through index
			// 0, 1 and 2 (AUTO) and back to 0.
			UserData.Instance.SetInt(GameConfig.SaveKey.AchievementBGM.ToString(), 1);
			Do("press MenuButton", "press BGMButton");
			Assert.Contains("BGMText: 曲名: AM2:00", Screen);
			Assert.Contains("BGM: am200", Screen);
			Assert.Equal(1, SavedInt(GameConfig.SaveKey.MenuSelectedBGM));
			Do("press BGMButton");
			Assert.Contains("BGMText: 曲名: AUTO", Screen);
			Assert.Equal(2, SavedInt(GameConfig.SaveKey.MenuSelectedBGM));
			Do("press BGMButton");
			Assert.Contains("BGMText: 曲名: 森を流れる川", Screen);
			Assert.Contains("BGM: morionagarerukawa", Screen);
			Assert.Equal(0, SavedInt(GameConfig.SaveKey.MenuSelectedBGM));
		}

		[Fact]
		public void ResetNeedsTwoYesesThenANewVillageLoads()
		{
			Start();
			Away(60);
			// Growth to 10 first gives the reset something to undo: a count of 10 and one firework
			// unlocked.
			Do("wait 0.1", "press OkButton", "press MenuButton", "press ResetButton");
			Assert.Contains("Title: 【ゲームリセット】", Screen);
			Do("press NoButton", "press ResetButton", "press YesButton");
			// The first Yes only asks again, and No there keeps the village as it was.
			Assert.Contains("本当にいいですか？", Screen);
			Do("press NoButton", "wait 1");
			Assert.Contains("Count: 10 匹", Screen);
			Assert.Equal(1, SavedInt(GameConfig.SaveKey.AchievementHanabi));
			// Two Yeses in a row clear the save and reload MainScene with a new village of 9.
			Do("press ResetButton", "press YesButton", "press YesButton", "wait 2");
			Assert.Equal("MainScene", Application.loadedLevelName);
			Assert.Contains("Count: 9 匹", Screen);
			// SaveClear empties the interstitial time: if the Unix second turns before the load, an interstitial runs
			// and its dialog comes before the tutorial.
			if (Screen.Contains("時間を2分短縮しました!")) Do("press OkButton", "wait 1");
			Assert.Contains("【チュートリアル】", Screen);
			Assert.Equal(0, SavedInt(GameConfig.SaveKey.AchievementHanabi));
		}

		[Fact]
		public void TweetHidesFooterAndBannerForTheScreenshotThenOpensTheTweet()
		{
			Start();
			var output = new StringWriter();
			TextWriter console = Console.Out;
			// The tweet URL is written to the console output, so it is caught in a StringWriter
			// and the old writer restored afterwards.
			Console.SetOut(output);
			try {
				UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == "TwitterButton").onClick.Invoke();
				var banner = (GoogleMobileAds.Api.BannerView)Get(AdMob.Instance, "banner");
				// The footer and banner are hidden at once, so the screenshot taken on the next
				// frame does not show them.
				Assert.False(Main.footerView.gameObject.activeSelf);
				Assert.False(banner.IsVisible);
				Engine.Step(1f / 30f);
				Assert.True(File.Exists(Path.Combine(dataPath, "screenshot.png")));
				Do("wait 1");
				Assert.True(Main.footerView.gameObject.activeSelf);
				// After a second both are shown again.
				Assert.True(banner.IsVisible);
			} finally {
				Console.SetOut(console);
			}
			Assert.Contains("OpenURL: http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("蛍が9匹まで増えました! " + GameConfig.StoreURL), output.ToString());
		}

		[Fact]
		public void PauseSchedulesTheReminderAndResumeReportsGrowthPopupDaysAndAchievements()
		{
			Start();
			NativeRecorder native = RecordNative();
			Do("pause");
			// Pause first clears pending notifications, then schedules the dust reminder.
			Assert.Equal(new[] { "clear", "蛍の里がゴミで溢れています!ゴミを拾ってあげてください!" }, native.calls);
			// 60 % of headroom below 90 % at 38 units a second.
			Assert.InRange((native.when - DateTime.Now).TotalSeconds, 157880, 157900);

			var logs = new List<string>();
			Application.logMessageReceived += (c, s, t) => logs.Add(c);
			Away(3600);
			// A start day three days back makes totalDays 4 on resume.
			UserData.Instance.SetString(GameConfig.SaveKey.StartDay.ToString(), DateTime.Now.AddDays(-3).ToString("d", CultureInfo.InvariantCulture));
			Do("resume");
			Assert.Contains("Message: 前回からホタルが2匹増えました！", Screen);
			Assert.Contains("imobile intersticial closed:YOUR_IMOBILE_ANDROID_TEXT_POPUP_SPOT_ID", logs);
			Assert.Equal(4, Get(Main, "totalDays"));
			Do("press OkButton");
			Assert.Contains("ホタルが10匹になりました！", Screen);
			// The milestone reached on resume adds one more native call, making three in all.
			Assert.Equal(3, native.calls.Count);

			// A tween paused in the background goes on from where it was, also back from an interstitial.
			var okDialog = (TextDialog)Get(DialogController.Instance, "okDialog");
			foreach (bool interstitial in new[] { false, true }) {
				// Up to five leftover dialogs are closed before the tween dialog opens.
				for (int i = 0; i < 5 && Screen.Contains("[OkButton]"); i++) Do("press OkButton", "wait 0.5");
				DialogController.Instance.ShowOkDialog("", "tween");
				for (int i = 0; i < 3; i++) Engine.Step(1f / 30f);
				float scale = okDialog.transform.localScale.x;
				AdMob.Instance.interstitialShow = AdMob.Instance.adMobInter = interstitial;
				Engine.SendApplicationPause(true);
				Engine.SendApplicationPause(false);
				Engine.Step(1f / 30f);
				// One frame after resume the scale must have grown by at least 0.01 and not passed
				// 1, so the tween went on rather than starting over or jumping to its end.
				Assert.InRange(okDialog.transform.localScale.x, scale + 0.01f, 1f);
			}
		}

		[Fact]
		public void DebugMenuClosesClearsTogglesTheLogAndAdvancesTime()
		{
			Start();
			Do("gui Debug");
			foreach (string label in new[] { "[Close]", "[SaveClear]", "[DebugLog]", "[-1:00]", "[-10:00]", "[Dec(sec)]" }) {
				Assert.Contains(GUI.DrawnLines, l => l.Contains(label));
			}
			long before = Base();
			Do("gui -1:00");
			// -1:00 adds 60 s, that is 600 in height; -10:00 adds 6000 more, making 6600.
			Assert.Equal(600, Base() - before);
			Do("gui -10:00");
			Assert.Equal(6600, Base() - before);
			Do("guitype 90", "gui Dec(sec)");
			// Dec(sec) with 90 typed adds 90 s, 900 more, making 7500.
			Assert.Equal(7500, Base() - before);

			Do("gui DebugLog");
			Assert.True(DebugLogWindow.Instance.activeSelf);
			Assert.Contains(GUI.DrawnLines, l => l.Contains("is Initialized"));
			Do("gui DebugLog");
			Assert.False(DebugLogWindow.Instance.activeSelf);

			Do("gui Close");
			// Close leaves only the Debug button drawn.
			Assert.Equal(new[] { "[Debug]" }, GUI.DrawnLines);
			Do("gui Debug", "gui SaveClear");
			// SaveClear removes saved keys such as StartUp and closes the menu as well.
			Assert.False(UserData.Instance.HasKey(GameConfig.SaveKey.StartUp.ToString()));
			Assert.Equal(new[] { "[Debug]" }, GUI.DrawnLines);
		}

		[Fact]
		public void BgmLoopsOnOneSourceSeOnFourAndButtonsClick()
		{
			Start();
			AudioSource[] sources = Sources;
			// Exactly one source loops, playing the background music; the four others serve sound
			// effects.
			AudioSource bgm = Assert.Single(sources, s => s.loop);
			Assert.True(bgm.isPlaying);
			Assert.Equal("morionagarerukawa", bgm.clip.name);
			Assert.Equal(4, sources.Count(s => !s.loop));
			Do("press MenuButton");
			// Pressing a button plays the click effect.
			Assert.Contains("click", SEClips);
		}

		[Fact]
		public void SceneFsmControllerDrivesMainScenesIdleState()
		{
			// MainScene is built without boot, so the param service is set up by hand and its
			// first model given to the scene.
			Scenes.Install();
			Scenes.Build("MainScene");
			MainScene main = Main;
			ParamService.Instance.Initalize();
			main.paramRepository = ParamService.Instance.LoadModel()[0];
			var fsm = new SceneFSMController<MainScene>(main);
			fsm.RegisterState("Idle", new SceneIdle());
			fsm.ChangeState("Idle");
			Assert.Contains("Count: 9 匹", Screen);
			Away(60);
			// One OnUpdate after 60 s away brings the count to 10, with the dust still at 30%.
			fsm.OnUpdate();
			Assert.Contains("Count: 10 匹", Screen);
			Assert.Contains("Dust: 30 %", Screen);
			Assert.Matches("Time: 29:[23]", Screen);
		}
	}
}
