/*
 * Adds a lazily cached Image to RectTransformBehaviour so that subclasses can swap the displayed
 * sprite through SetImage.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Game.Model;

namespace Client.Framework.View
{
public class UIImageBehaviour : RectTransformBehaviour
{

	private Image _image;
	public Image cachedImage
	{
		get
		{
			if( _image == null ) {
				_image = GetComponent<Image>();
			}

			return _image;
		}
	}

	public void SetImage( Sprite sprite ) {
		cachedImage.sprite = sprite;
	}


}
}
