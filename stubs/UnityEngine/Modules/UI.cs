// Stand-in for UnityEngine.UI's Graphic, Text, Image, RawImage, Selectable, Button and InputField and
// UnityEngine's Canvas (the Unity engine is not available here): the components hold what they would draw.
using UnityEngine.Events;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }

		public Text textComponent;
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		string _text = "";

		// The typed text is shown through textComponent; a change raises onValueChanged.
		public string text
		{
			get { return _text; }
			set
			{
				string v = value ?? "";
				if (textComponent != null) textComponent.text = v;
				if (v == _text) return;
				_text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
