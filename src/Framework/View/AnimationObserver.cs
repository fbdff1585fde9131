/*
 * Wraps an Animator so callers can start a state or fire a trigger and get called back when it
 * ends. KeyFrame and AnimationEnd are public entry points that forward to the stored keyframe and
 * completion callbacks. The overloads that take callbacks replace them before starting, and the
 * callbacks stay in place until they are replaced.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Client.Framework.Core;

namespace Client.Framework.View
{
	[RequireComponent (typeof(Animator))]
	public class AnimationObserver : SystemBehaviour 
	{
		public enum Key{
			AnimationEnd,
			PlaySE
		}


		private Animator _animator;
		public Animator animator {
			get{ 
				if (_animator == null) {
					_animator = GetComponent<Animator> ();
				}
				return _animator;
			}
		}


		private string currentAnimationKey;





		/// <summary>
		/// Without force, repeating the current key does nothing; otherwise the previous trigger is
		/// reset so it cannot fire later.
		/// </summary>
		public virtual void PlayTransition( string key, bool force = false ) {
			if( force == false && currentAnimationKey == key ) {
				return;
			}

			if( currentAnimationKey != string.Empty ) {
				animator.ResetTrigger( currentAnimationKey );
			}

			currentAnimationKey = key;
			animator.SetTrigger( currentAnimationKey );
		}

		public virtual void PlayTransition( string key, Action onCompleted, bool force = false ) {
			// The callback is stored before the transition starts, so it is already in place when
			// the animation runs.
			this.onCompleted = onCompleted;
			PlayTransition( key, force );
		}

		public void PlayTransition( string key, Action<string> keyFrameFunction, Action onCompleted, bool force = false ) {
			keyFrameNotify = keyFrameFunction;
			this.onCompleted = onCompleted;
			PlayTransition( key, force );
		}


		public void Play( string key ) {

			// Play with only a key keeps whatever callbacks an earlier call stored.
			currentAnimationKey = key;

			// Plays on layer 0 from normalized time 0, which restarts the state even if it is
			// already playing.
			animator.Play( key, 0, 0 );	
		}


		public void Play( string key, Action onCompleted ) {
			this.onCompleted = onCompleted;
			Play (key);
		}


		public void Play( string key, Action<string> keyFrameFunction, Action onCompleted ) {
			keyFrameNotify = keyFrameFunction;
			this.onCompleted = onCompleted;
			Play (key);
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
			onCompleted ();
		}

		public void ActiveFalse(){
			cachedGameObject.SetActive (false);
		}

		public void ActiveTrue(){
			cachedGameObject.SetActive (true);
		}
	}
}
