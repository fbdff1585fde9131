/*
 * Holds ad state fields only and overrides nothing, so it behaves as the base AdPlugin.
 */
using UnityEngine;

namespace Client.Framework.Ad
{

	public class AdStirPlugin : AdPlugin
	{
		private const string media = "YOUR_ADSTIR_MEDIA_ID";
		private const int spot = 1;

		private bool loaded = false;
		private bool was_paused = false;
		public bool playingMovie = false;

		public System.Action onFinished = () => {};

		public bool rewardable { get; private set; }
	}
}
