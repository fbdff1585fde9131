/*
 * Runs scene changes as a fade-out, a scene load and a later fade-in, driven each frame by Update
 * according to step. Load records the target scene and starts a fade-out. _fadeOut advances the
 * active transition until it stops fading, then loads the scene and returns to Idle. FadeIn is a
 * separate call. When it finishes, _fadeIn hides the transition and clears the target. Transitions
 * are child objects found by name and cached, and the manager object is kept across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

using Client.Framework.Core;
using Client.Framework.Scene.SceneTransitions;

namespace Client.Framework.Scene
{
		public class SceneManager : GameSingleton<SceneManager>
		{

				[SerializeField]
				string DefaultTransitionPath = "Client/Scripts/Framework/Scene/SceneTransitions/";
				[SerializeField]
				string DefaultTransitionName = "ColorFadeTransition";
				[SerializeField]
				float DefaultFadeTime = 0.5f;

				private enum Step
				{
						Idle,
						Fading,
						FadeOut,
						FadeIn,
				}

				/// <summary>
				/// The transition being advanced. It is set to null once a fade-in completes.
				/// </summary>
				SceneTransition currentTransition;

				Dictionary<string ,SceneTransition> transitions = new Dictionary<string, SceneTransition> ();

				/// <summary>
				/// Scene loaded when a fade-out ends. Null or empty means the fade-out loads
				/// nothing.
				/// </summary>
				string targetSceneName;

				/// <summary>
				/// step selects Update's work. steped is assigned alongside it and is read by Load
				/// to detect a fade-out in progress.
				/// </summary>
				Step step;
				Step steped;

				private void Awake ()
				{
						// A duplicate manager component removes itself so only the singleton
						// instance drives transitions.
						if (this != GameSingleton<SceneManager>.Instance) {
								Destroy (this);
								return;
						}			
						DontDestroyOnLoad (this.gameObject);
				}

				public override void Initialize ()
				{
						base.Initialize ();
						// On first use this creates a child named DefaultTransitionName holding a
						// ColorFadeTransition, which GetTransition later finds by that name.
						if (currentTransition == null) {
								GameObject trans = new GameObject (DefaultTransitionName);
								trans.transform.SetParent (transform);
								trans.AddComponent <ColorFadeTransition> ();
						}
				}

				void Update ()
				{
						// Idle and Fading do nothing each frame.
						switch (step) {
						case Step.FadeOut:
								_fadeOut ();
								break;
						case Step.FadeIn:
								_fadeIn ();
								break;
						}
				}

				public void Load (string targetScene)
				{
						Load (targetScene, DefaultFadeTime, DefaultTransitionName);
				}

				public void Load (string targetScene, float fade_time, string transitionName)
				{
						this.targetSceneName = targetScene;
						// If a fade-out is already running, the scene loads at once instead of
						// starting a second fade, and that fade-out no longer loads it.
						if (steped != Step.FadeOut) {
								FadeOut (fade_time, transitionName);
						} else {
								_loadScene ();
								step = Step.Idle;
								steped = Step.Idle;
						}
				}

				public void FadeOut ()
				{
						FadeOut (DefaultFadeTime, DefaultTransitionName);
				}

				public void FadeOut (float fade_time, string transitionName)
				{
						// A different transition that was active is hidden before the switch.
						if (currentTransition != null && currentTransition != GetTransition (transitionName)) {
								currentTransition.SetActive (false);
								currentTransition = null;
						}
						currentTransition = GetTransition (transitionName);
						Debug.Assert (currentTransition != null, string.Format ("SceneTransition [{0}] is NOT FOUND", transitionName));
						currentTransition.transform.gameObject.SetActive (true);
						// Resets the fade timer. Setting step then makes Update call _fadeOut
						// every frame.
						currentTransition.StartFadeOut (fade_time);
						step = Step.FadeOut;
						steped = Step.FadeOut;
				}

				public void FadeIn ()
				{
						FadeIn (DefaultFadeTime, DefaultTransitionName);
				}

				public void FadeIn (float fade_time, string transitionName)
				{
						if (currentTransition != null) {
								Debug.Log ("FadeIn:" + currentTransition.transform.gameObject.activeSelf);	
						}
						if (currentTransition != null && currentTransition != GetTransition (transitionName)) {

								currentTransition.SetActive (false);
								currentTransition = null;
						}//FadeInするときにcurrentTransitionが何かをしているかつ、transitionしているかどうか
						// Same switch-and-start sequence as FadeOut, but the transition runs its
						// fade-in.
						currentTransition = GetTransition (transitionName);
						Debug.Assert (currentTransition != null, string.Format ("SceneTransition [{0}] is NOT FOUND", transitionName));
						currentTransition.transform.gameObject.SetActive (true);
						currentTransition.StartFadeIn (fade_time);
						step = Step.FadeIn;
						steped = Step.FadeIn;
				}

				public bool IsFading ()
				{
						// Returns false when no transition is set.
						if (currentTransition != null) {
								return currentTransition.IsFading ();
						}
						return false;
				}

				/// <summary>
				/// トランジションを取得
				/// </summary>
				/// <returns>The transition.</returns>
				/// <param name="transitionName">Transition name.</param>
				public SceneTransition GetTransition (string transitionName)
				{
						// On a cache miss, looks for a child with that name and caches its
						// SceneTransition component. A missing child logs and fails the assertion.
						if (transitions.ContainsKey (transitionName)) {
								return transitions [transitionName];
						} else {
								Transform transtion = transform.FindChild (transitionName);
								if (transtion == null) {
										Debug.Log ("[" + transitionName + "]がありません");
										Debug.Assert (false, "Assert Failed!!");				
								}
								GameObject obj = transform.FindChild (transitionName).gameObject;
								DontDestroyOnLoad (obj);

								transitions [transitionName] = obj.GetComponent <SceneTransition> ();							
								return transitions [transitionName];
						}
				}

				private void _fadeOut ()
				{				
						// OnFadeOut advances the timer. The method returns early until the timer
						// reaches its target, so the load happens on the frame the fade completes.
						if (currentTransition != null) {
								currentTransition.OnFadeOut ();
								if (currentTransition.IsFading ()) {
										return;
								}
						}

						// Empty when no Load has set a target since the last completed fade-in, so
						// a plain FadeOut just ends with the screen covered.
						if (!string.IsNullOrEmpty (targetSceneName)) {
								_loadScene ();
						} 

						step = Step.Idle;
						steped = Step.Idle;
				}

				private void _loadScene ()
				{
						Application.LoadLevel (targetSceneName);
				}

				private void _fadeIn ()
				{
						if (currentTransition != null) {				
								currentTransition.OnFadeIn ();
								if (currentTransition.IsFading ()) {
										return;
								}
						}
						// Unlike _fadeOut, this hides and releases the transition and forgets the
						// target scene.
						currentTransition.SetActive (false);
						currentTransition = null;
						targetSceneName = string.Empty;
						step = Step.Idle;
						steped = Step.Idle;
				}

		}
}
