// The host's command reader: runs frames (in real time, or in fixed steps for tests), carries out one command a line
// and prints the screen as text.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.View;
using Client.Game.View;

namespace Host
{
	public class HostConsole
	{
		internal const float FrameTime = 1f / 30f;

		readonly bool realTime;
		readonly Stopwatch clock = Stopwatch.StartNew();
		double lastFrame;

		public HostConsole(bool realTime)
		{
			this.realTime = realTime;
		}

		/// <summary>Runs frames until the given seconds have passed.</summary>
		public void Frames(float seconds)
		{
			for (float passed = 0f; passed < seconds; ) {
				float dt = FrameTime;
				if (realTime) {
					Thread.Sleep(Math.Max(0, (int)((lastFrame + FrameTime - clock.Elapsed.TotalSeconds) * 1000)));
					double now = clock.Elapsed.TotalSeconds;
					dt = (float)Math.Min(now - lastFrame, 0.25);
					lastFrame = now;
				}
				Engine.Step(dt);
				passed += dt;
			}
		}

		/// <summary>Carries out one command line and runs a few frames after it; false on quit.</summary>
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0]) {
			case "tap":
				string[] xy = arg.Split(' ');
				Vector3 point = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
				Input.SetMouse(true, point);
				Input.SetMouse(false, point);
				break;
			case "press":
				Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == arg && b.gameObject.activeInHierarchy);
				if (button == null) {
					Console.WriteLine("no button " + arg);
				} else {
					button.onClick.Invoke();
				}
				break;
			case "type":
				InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.gameObject.activeInHierarchy);
				if (field == null) {
					Console.WriteLine("no input field");
				} else {
					field.text = arg;
				}
				break;
			case "gui":
				GUI.PressButton(arg);
				break;
			case "guitype":
				GUI.TypeText(arg);
				break;
			case "wait":
				Frames(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "pause":
				Engine.SendApplicationPause(true);
				break;
			case "resume":
				Engine.SendApplicationPause(false);
				break;
			case "quit":
				Application.Quit();
				return false;
			case "screen":
			case "":
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
			Frames(0.35f);
			return true;
		}

		/// <summary>Every active Text and Button under the canvas, what is in play, the debug GUI and the BGM.</summary>
		public string Screen()
		{
			StringBuilder screen = new StringBuilder("---- " + Application.loadedLevelName + " ----\n");
			GameObject canvas = GameObject.Find("Canvas");
			if (canvas != null) {
				Print(canvas.transform, screen);
			}
			int dust = UnityEngine.Object.FindObjectsOfType<Dust>().Count(d => d.cachedGameObject.activeInHierarchy);
			int effects = UnityEngine.Object.FindObjectsOfType<ActiveOFFTimer>().Count(t => t.gameObject.activeInHierarchy);
			int taps = UnityEngine.Object.FindObjectsOfType<AnimationObserver>().Count(o => o.name.StartsWith("TapEffect") && o.gameObject.activeInHierarchy);
			screen.AppendFormat("field: {0} dust, {1} fireworks/stars, {2} tap effects\n", dust, effects, taps);
			foreach (string drawn in GUI.DrawnLines) {
				screen.Append("gui: ").Append(drawn).Append('\n');
			}
			AudioSource bgm = UnityEngine.Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.loop && s.isPlaying);
			if (bgm != null) {
				screen.AppendFormat("BGM: {0} (volume {1}%{2})\n", bgm.clip.name, (int)(bgm.volume * 100), bgm.mute ? ", muted" : "");
			}
			return screen.ToString();
		}

		static void Print(Transform node, StringBuilder screen)
		{
			if (!node.gameObject.activeInHierarchy) {
				return;
			}
			if (node.GetComponent<Button>() != null) {
				screen.Append('[').Append(node.name).Append("]\n");
			}
			Text text = node.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text)) {
				screen.Append(node.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
			}
			foreach (Transform child in node) {
				Print(child, screen);
			}
		}
	}
}
