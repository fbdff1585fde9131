/*
 * Fades the screen by drawing a tinted full-screen texture in OnGUI. Its alpha moves linearly from
 * 0 to 1 on fade-out and from 1 to 0 on fade-in over TargetTime seconds.
 */
using UnityEngine;

namespace Client.Framework.Scene.SceneTransitions
{
		public class ColorFadeTransition : SceneTransition
		{
				/// <summary>
				/// x, y and z act as red, green and blue in the 0 to 1 range. The default is black.
				/// </summary>
				public Vector3 FadeColor = new Vector3 ();

				private Texture2D colorTexture;
				private float fadeAlpha;
				private bool once = false;

				private void Awake ()
				{
						colorTexture = new Texture2D (32, 32, TextureFormat.RGB24, false);
				}

				/// <summary>
				/// Runs only on the first post-render. It copies a 32×32 region at the screen
				/// origin into the texture and sets one pixel white.
				/// </summary>
				void OnPostRender ()
				{
						if (once) {
								return;
						}
						once = true;
						colorTexture.ReadPixels (new Rect (0, 0, 32, 32), 0, 0, false);
						colorTexture.SetPixel (0, 0, Color.white);		
						colorTexture.Apply ();

				}

				private void OnGUI ()
				{
						// FadeColor tints the drawn texture, and fadeAlpha sets how much it covers
						// the scene.
						GUI.color = new Color (FadeColor.x, FadeColor.y, FadeColor.z, fadeAlpha);
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), colorTexture);
				}

				public override void OnFadeIn ()
				{						
						CurrentTime += Time.deltaTime;
						// Clamped so that IsFading sees an exact match and the fade ends. Example:
						// with TargetTime 0.5, after 0.3 s the fade-in alpha is 0.4.
						if (TargetTime <= CurrentTime) {
								CurrentTime = TargetTime;
						}
						fadeAlpha = Mathf.Lerp (1.0f, 0.0f, CurrentTime / TargetTime);
				}


				public override void OnFadeOut ()
				{
						CurrentTime += Time.deltaTime;
						if (TargetTime <= CurrentTime) {
								CurrentTime = TargetTime;
						}
						// Mirror of OnFadeIn. With TargetTime 0.5, after 0.3 s the alpha is 0.6.
						fadeAlpha = Mathf.Lerp (0.0f, 1.0f, CurrentTime / TargetTime);
				}
		}
}
