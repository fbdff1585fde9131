/*
 * Plays a named sound effect through SoundManager, either immediately or after a delay. It can
 * also play once when the object wakes.
 */
using UnityEngine;
using Client.Framework.Vender;
using Client.Framework.Core;

namespace Client.Framework.Sounds
{
		public class PlaySE : MonoBehaviour
		{
				[SerializeField]
				string seName = "click";
				[SerializeField]
				bool playOnAWake;
				bool initalize = false;

				void Awake ()
				{
						if (initalize) {
								return;
						}				
						initalize = true;
						if (playOnAWake) {
								Play ();
						}
				}

				public void Play ()
				{
						Play (seName, 0);
				}

				public void Play (float delay)
				{
						Play (seName, delay);
				}

				public void Play (string se, float delay)
				{
						// A delay of exactly zero plays at once. Any other value is passed to
						// CoroutineCommon.CallWaitForSeconds with a callback that plays the
						// effect.
						if (delay == 0.0f) {
								GameSingleton <SoundManager>.Instance.PlaySE (se);			
						} else {
								// The lambda captures se, so the name used is the one given at
								// call time.
								CoroutineCommon.CallWaitForSeconds (delay, () => {				
										GameSingleton <SoundManager>.Instance.PlaySE (se);			
								});
						}
				}
		}
}
