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
		Vector3 parentScale = cachedTransform.lossyScale;
		Vector3 selfScale = cachedTransform.localScale;
		// A zero world scale, as in a dialog opening from zero, has no ratio; the scale is kept.
		if( parentScale.x == 0f || parentScale.y == 0f || parentScale.z == 0f ) return;
		// For example, with a parent at half scale, x = local / lossy × default.
		transform.localScale = new Vector3( selfScale.x / parentScale.x * defaultScale.x, selfScale.y / parentScale.y * defaultScale.y, selfScale.z / parentScale.z * defaultScale.z );
	}
}
}
