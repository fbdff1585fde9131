/*
 * Saves a screenshot to a file in a coroutine, with optional callbacks before and after.
 */
using UnityEngine;
using System.Collections;
using Client.Framework.Dao;
using Client.Framework.Native;

namespace Client.Framework.Core
{
	public class ScreenShot : GameSingleton<ScreenShot>
	{
		public delegate void BeforeCapture();
		public delegate void AfterCapture(string file_path);

		void Awake() 
		{
			// Removes this component if another instance is already the singleton.
			if (this != ScreenShot.Instance) { 
				Destroy(this);
				return; 
			}
		}

		public void Capture (string file, BeforeCapture beforeFunc = null, AfterCapture afterFunc = null) 
		{
			StartCoroutine(_capture(file, beforeFunc, afterFunc));
		}
		
		IEnumerator _capture (string file, BeforeCapture beforeFunc, AfterCapture afterFunc) 
		{
			if (beforeFunc != null) {
				beforeFunc();
			}
			// Waits for the end of the frame so changes made by beforeFunc are rendered before the
			// capture.
			yield return new WaitForEndOfFrame();

			Application.CaptureScreenshot(file);
		   	yield return new WaitForEndOfFrame();

		   	// The extra frame and the 0.3 s wait give the capture time to be written before
		   	// afterFunc gets the path.
		   	yield return new WaitForSeconds(0.3f);

			if (afterFunc != null) {
				afterFunc(file);
			}
		}
	}
}
