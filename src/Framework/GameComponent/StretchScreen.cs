/*
 * Sets the camera's orthographic half-height in Awake so that screenHeight pixels fill the view;
 * for example, 1136 at 1 pixel per unit gives 568.
 */
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.GameComponent
{
[RequireComponent (typeof(Camera))]    
public class StretchScreen : SystemBehaviour {
  [SerializeField]
	private float screenHeight = 1136;
  [SerializeField]
  private float pixelPerUnit = 1;

	void Awake () {
		Camera camera = GetComponent<Camera>();
		camera.orthographicSize = screenHeight / 2.0f / pixelPerUnit;
	}
}
}
