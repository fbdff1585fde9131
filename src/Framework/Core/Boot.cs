/*
 * Runs the framework's startup once. It authenticates for rankings, initializes the input,
 * resource and scene managers, starts loading master data, then calls the game's own setup. Master
 * loading goes through callbacks, so GameInitializeFunction may run before the masters are ready.
 * isInitialized is set last, and any later call returns at once.
 */
using UnityEngine;
using System;

using Client.Framework.Dao;
using Client.Framework.Resource;
using Client.Framework.InputDevice;
using Client.Framework.Scene;
using Client.Framework.Ad;
using Client.Framework.Native;

namespace Client.Framework.Core
{
	public class Boot
	{
		public static readonly Boot Instance = new Boot();

		private bool isInitialized;

		public void Initialize(Action GameInitializeFunction)
		{
			if (isInitialized) {
				return;
			}

			RankingUtility.Auth();
			GameSingleton<InputManager>.Instance.Initialize();
			GameSingleton<ResourceManager>.Instance.Initialize();
			GameSingleton<SceneManager>.Instance.Initialize();
			LoadMaster();

			if (GameInitializeFunction != null) {
				GameInitializeFunction();
			}

			isInitialized = true;
		}

		/// <summary>
		/// Each step runs only after the previous one succeeds, and recommendations are read only
		/// once all masters are loaded.
		/// </summary>
		private void LoadMaster()
		{
			GameSingleton<MasterManager>.Instance.Initialize();
			GameSingleton<MasterManager>.Instance.LoadRootMaster((result) => 
			{
				if (result) {
					GameSingleton<MasterManager>.Instance.SyncServer(() =>
					{
						GameSingleton<MasterManager>.Instance.LoadAll(() => {
							SceneSingleton<RecommendManager>.Instance.Initialize();
						});
					}, false);
				}
			});
		}

	}
}
