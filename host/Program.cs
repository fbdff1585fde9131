// The start: plays Unity's part for the game. It loads the boot scene, runs frames in real time and reads commands
// from standard input, one a line (see README.md); after each command it prints the screen as text.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static void Main()
		{
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			Scenes.Install();
			Application.LoadLevel("BootScene");
			HostConsole host = new HostConsole(true);
			BlockingCollection<string> commands = new BlockingCollection<string>();
			Thread reader = new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null) {
					commands.Add(line);
				}
				commands.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			while (!Engine.QuitRequested && !commands.IsCompleted) {
				string command;
				if (!commands.TryTake(out command)) {
					host.Frames(HostConsole.FrameTime);
					continue;
				}
				Console.WriteLine("> " + command);
				if (!host.Execute(command)) {
					break;
				}
				Console.Write(host.Screen());
			}
			if (!Engine.QuitRequested) {
				Application.Quit();
			}
		}
	}
}
