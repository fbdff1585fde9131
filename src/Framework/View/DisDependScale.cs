using UnityEngine;
using Client.Framework.Core;
namespace Client.Framework.View
{
/// <summary>
/// Each frame rescales the local scale by the ratio of the initial world scale to the current world
/// scale, so that parent scaling is offset.
/// </summary>
public class DisDependScale : SystemBehaviour {

	public Vector3 defaultScale = Vector3.zero;

	void Start(){
		// Captures the world scale once at start as the reference.
		defaultScale = (cachedTransform.lossyScale);
	}

	void Update () {		
		Vector3 worldScale = cachedTransform.lossyScale;
		Vector3 selfScale = cachedTransform.localScale;
		// A zero world scale, as in a dialog opening from zero, has no ratio; the scale is kept.
		if( worldScale.x == 0f || worldScale.y == 0f || worldScale.z == 0f ) return;
		// For example, with a parent at half scale, x = local / lossy × default.
		transform.localScale = new Vector3( selfScale.x / worldScale.x * defaultScale.x, selfScale.y / worldScale.y * defaultScale.y, selfScale.z / worldScale.z * defaultScale.z );
	}
}
}
