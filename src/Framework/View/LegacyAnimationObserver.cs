/*
 * Drives a legacy Animation component by cross-fading to clips by name and reports their end
 * through a completion callback. Update polls the clip each frame: once a callback is set and the
 * clip is no longer playing, it calls AnimationEnd once and then clears both the key and the
 * callback. KeyFrame forwards animation events to the stored keyframe callback.
 */
using System;
using UnityEngine;
using Client.Framework.Core;
using UnityEngine.Events;
namespace Client.Framework.View
{
	[RequireComponent (typeof(Animation))]
	public class LegacyAnimationObserver : SystemBehaviour 
	{
		public enum Key{
			AnimationEnd,
			PlaySE
		}


		private Animation _animation;
		public Animation animation {
			get{ 
				if (_animation == null) {
					_animation = GetComponent<Animation> ();
				}
				return _animation;
			}
		}


		private string currentAnimationKey;





		public virtual void PlayTransition( string key, bool force = false ) {
			if( force == false && currentAnimationKey == key ) {
				return;
			}
			//未設定推奨
			onCompleted = null;

			currentAnimationKey = key;

			animation.CrossFade (currentAnimationKey);
		}

		public virtual void PlayTransition( string key, Action onCompleted, bool force = false ) {
			PlayTransition (key, force);
			this.onCompleted = onCompleted;
		}

		public void PlayTransition( string key, Action<string> keyFrameFunction, Action onCompleted, bool force = false ) {
			PlayTransition (key, force);
			keyFrameNotify = keyFrameFunction;
			this.onCompleted = onCompleted;
		}


		private Action<string> keyFrameNotify = delegate {

		};



		//アニメーターとあてているやつ

		//Animation用キー飛ばしイベント
		public void KeyFrame( string key ) {
			keyFrameNotify( key );
		}





		private Action onCompleted = delegate {
			
		};
		public void AnimationEnd() {
			Debug.Log ("AnimationEnd");
			if (onCompleted != null) {
				onCompleted();
			}
		}

		public void ActiveFalse(){
			cachedGameObject.SetActive (false);
		}

		public void ActiveTrue(){
			cachedGameObject.SetActive (true);
		}

		void Update(){
			if ( (onCompleted != null) && !string.IsNullOrEmpty(currentAnimationKey)) {
				// Reads the field directly; the field is filled the first time PlayTransition goes
				// through the animation property.
				if (_animation.IsPlaying (currentAnimationKey)) {
					return;
				}

				AnimationEnd ();
				currentAnimationKey = string.Empty;
				onCompleted = null;
			}
		}
	}
}
