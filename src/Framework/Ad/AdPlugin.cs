using UnityEngine;
using System;
using Client.Framework.Core;

namespace Client.Framework.Ad
{

	/// <summary>
	/// Base for rewarded-video networks. The defaults report ready and show nothing.
	/// </summary>
	public class AdPlugin : MonoBehaviour
	{

		protected Action onFinished = () => {};
		/// <summary>
		/// The plugins call it without a null check, so it starts as an empty delegate;
		/// AdVideoController adds its own handler with +=.
		/// </summary>
		public Action onFinishedForController = () => {};

		public virtual void Initalize()
		{
			Logger.Log("AdPlugin.Initalize()");
		}
		
		public virtual bool IsReady()
		{
			return true;
		}

		public virtual void Show(Action onFinished)
		{

		}

	}
		
}
