using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test gets a fresh engine and its own persistentDataPath; frames run with a fixed step.
	/// </summary>
	public abstract class EngineTest : IDisposable
	{
		protected readonly string dataPath;

		protected EngineTest()
		{
			dataPath = Directory.CreateTempSubdirectory("hotaru-test").FullName;
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
			Engine.Reset();
			Client.Framework.Dao.Heap.Instance.AllClear();
		}

		/// <summary>Runs frames of dt seconds until the given game time has passed.</summary>
		protected static void Run(float seconds, float dt = 0.05f)
		{
			for (float t = 0f; t < seconds; t += dt) {
				Engine.Step(dt);
			}
		}

		public void Dispose()
		{
			Engine.Reset();
			try { Directory.Delete(dataPath, true); } catch (IOException) { }
		}
	}
}
