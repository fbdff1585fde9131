/*
 * Gives UI elements cached access to their RectTransform, with anchored position, size, scale and
 * a horizontal flip.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Game.Model;

namespace Client.Framework.View
{
public class RectTransformBehaviour : SystemBehaviour
{
  private RectTransform rectTransform;
  public RectTransform cachedRectTransform
  {
    get
    {
      if (rectTransform == null)
      {
        rectTransform = GetComponent<RectTransform>();
      }

      return rectTransform;
    }
  }

  public Vector2 position
  {
    get { return cachedRectTransform.anchoredPosition; }
    set { cachedRectTransform.anchoredPosition = new Vector2(value.x, value.y); }
  }

  public Vector2 size
  {
    get { return cachedRectTransform.sizeDelta; }
    set { cachedRectTransform.sizeDelta = value; }
  }

  /// <summary>
  /// The flip is stored as a sign that multiplies the stored x scale, so scale and flip can be set
  /// in either order; for example, scale (2,1,1) with flip set gives localScale (-2,1,1).
  /// </summary>
  float _flip = 1.0f;

  /// <summary>
  /// Starts at one rather than at the transform's current scale, so setting flip first applies an x
  /// scale of -1 or 1.
  /// </summary>
  Vector3 _scale = Vector3.one;
  public Vector3 scale
  {
    get { return _scale; }
    set
    {
      _scale = value;
      cachedRectTransform.localScale = new Vector3(_scale.x * _flip, _scale.y, _scale.z);
    }
  }

	public bool flip {
		get {
			return _flip < 0.0f ? true : false;
		}
		set {
			_flip = value ? -1.0f : 1.0f;
			cachedRectTransform.localScale = new Vector3 (_scale.x * _flip, _scale.y, _scale.z);
		}
	}
}
}
