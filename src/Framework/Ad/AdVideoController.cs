/*
 * Rotates rewarded-video requests across ad plugins. Initialize builds each plugin on a child
 * GameObject, subscribes to its finished signal and queues it. Show plays from the current plugin
 * and advances, and playing stays true until a plugin reports the video over. Initialize must run
 * before Show, which indexes the list directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

using Client.Framework.Core;

namespace Client.Framework.Ad
{
	public class AdVideoController : GameSingleton<AdVideoController>
	{
		private class PluginWork
		{
			public AdPlugin plugin;
			public int cap;
			public int rate;
			public PluginWork(AdPlugin plugin, int cap, int rate)
			{
				this.plugin = plugin;
				this.cap = cap;
				this.rate = rate;
			}
		}

		public bool playing { get; private set; }

		private bool initlaized = false;
		private int currentPluginIndex = 0;

		private List<PluginWork> pluginList = new List<PluginWork>();

		public void Initialize()
		{
			if (initlaized) {
				return;
			}

			GameObject appLovinObject = CreateObject("AppLovinPlugin");
			AppLovinPlugin appLovin = appLovinObject.AddComponent<AppLovinPlugin>();
			appLovin.Initalize();
			appLovin.onFinishedForController += OnVideoFinished;
			pluginList.Add(new PluginWork(appLovin, 2, 100));

			GameObject unityAdsObject = CreateObject("UnityAdsPlugin");
			UnityAdsPlugin unityAds = unityAdsObject.AddComponent<UnityAdsPlugin>();
			unityAds.Initalize();
			unityAds.onFinishedForController += OnVideoFinished;
			pluginList.Add(new PluginWork(unityAds, -1, 100));

			currentPluginIndex = 0;

			initlaized = true;
		}

		public bool IsReady()
		{
			if (pluginList.Count == 0) {
				return false;
			}
			return pluginList[currentPluginIndex].plugin.IsReady();
		}

		public void Show(Action onClosed)
		{
			Logger.Log("index:" + currentPluginIndex + " / PliginName:" + pluginList[currentPluginIndex].plugin.ToString());
			playing = true;
			pluginList[currentPluginIndex].plugin.Show(onClosed);
			// Advances whether or not the plugin could play, so with two plugins the index goes 0,
			// 1, 0.
			currentPluginIndex = (currentPluginIndex + 1) % pluginList.Count;
		}

		private GameObject CreateObject(string name)
		{
			// Each plugin object is a child of the controller at its local origin.
			return new GameObject(name){transform = {parent = cachedTransform, localPosition = Vector3.zero}};
		}

		private void OnVideoFinished()
		{
			Logger.Log("OnVideoFinished");
			playing = false;
		}
	}
		
}
