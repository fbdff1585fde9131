/*
 * Base fade timer. The start methods reset CurrentTime and may set TargetTime, subclasses advance
 * CurrentTime in OnFadeIn and OnFadeOut, and IsFading stays true until the two values are equal.
 */
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.Scene.SceneTransitions
{
		public class SceneTransition : SystemBehaviour
		{
				protected float TargetTime{ get; set; }

				protected float CurrentTime{ get; set; }

				public virtual void StartFadeIn (float time = -1.0f)
				{
						// A negative time, which is the default, keeps the previous TargetTime.
						if (0.0f <= time) {
								TargetTime = time;
						}
						CurrentTime = 0.0f;
				}

				public virtual void StartFadeOut (float time = -1.0f)
				{
						if (0.0f <= time) {
								TargetTime = time;
						}
						CurrentTime = 0.0f;
				}

				public bool IsFading ()
				{
						// An exact comparison, which is why subclasses clamp CurrentTime to
						// TargetTime.
						return CurrentTime != TargetTime ? true : false;
				}

				public virtual void OnFadeIn ()
				{
				}

				public virtual void OnFadeOut ()
				{
				}
		}
}
