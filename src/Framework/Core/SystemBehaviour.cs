/*
 * Base MonoBehaviour that caches its Transform and GameObject on first access, and gives
 * subclasses an empty Initialize hook and a SetActive that toggles the whole GameObject.
 */
using UnityEngine;

namespace Client.Framework.Core
{
	public class SystemBehaviour : MonoBehaviour
	{
		Transform _transform = null;
		public Transform cachedTransform
		{
			get
			{
				if (_transform == null)
				{
					_transform = transform;
				}
				return _transform;
			}
		}

		GameObject _gameObject = null;
		public GameObject cachedGameObject
		{
			get
			{
				if (_gameObject == null)
				{
					_gameObject = gameObject;
				}
				return _gameObject;
			}
		}

		public virtual void Initialize()
		{
		}

		public virtual void SetActive(bool sw)
		{
			if( transform.gameObject != null ) transform.gameObject.SetActive(sw);
		}
	}
}
