/*
 * Caches the Transform and applies a scale whose x is multiplied by a flip sign, so a horizontal
 * mirror can be turned on or off without losing the stored scale.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Game.Model;

namespace Client.Framework.View
{
public class TransformBehaviour : SystemBehaviour
{
	private Transform _transform;
	public Transform cachedTransform
	{
		get
		{
			if( _transform == null ) {
				_transform = GetComponent<Transform>();
			}

			return _transform;
		}
	}

	float _flip = 1.0f;

	/// <summary>
	/// Starts at one, not at the transform's current scale, so setting flip first gives an x scale
	/// of ±1.
	/// </summary>
	Vector3 _scale = Vector3.one;
	public Vector3 scale
	{
		get { return _scale; }
		set
		{
			_scale = value;
			cachedTransform.localScale = new Vector3(_scale.x * _flip, _scale.y, _scale.z);
		}
	}

	public bool flip {
		get {
			return _flip < 0.0f ? true : false;
		}
		set {
			_flip = value ? -1.0f : 1.0f;
			cachedTransform.localScale = new Vector3 (_scale.x * _flip, _scale.y, _scale.z);
		}
	}
}
}
