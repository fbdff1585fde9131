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
		/// AdVideoController appends its own handler with +=, so the empty delegate keeps it
		/// non-null.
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
