/*
 * Fills the attached Text with a localized string that TextLocalizeManager looks up by key and
 * formats with the stored values. It renders once in Start and again whenever ReplaceTextByKey or
 * SetValue changes the key or values.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Core;

namespace Client.Framework.TextFont
{
		[RequireComponent (typeof (Text))]
		public class TextLocalize : SystemBehaviour
		{
				[SerializeField]
				string localizationKey;

				[SerializeField]
				string[] localizationValueList;

				Text _textComponent;

				public string LocalizationKey {
						get {
								return localizationKey;
						}
				}

				/// <summary>
				/// Fetches the Text component on first access and reuses it afterwards.
				/// </summary>
				Text textComponent {
						get {
								if (_textComponent == null) {
										_textComponent = GetComponent <Text>();
								}					
								return _textComponent;
						}
				}

				void Start ()
				{
						Initialize ();
				}

				void Initialize ()
				{						
						SetText ();
				}

				public void ReplaceTextByKey (string localizationKey, params string[] args)
				{
						this.localizationKey = localizationKey;
						SetValue (args);
				}

				public void SetValue (params string[] args)
				{
						localizationValueList = args;
						SetText ();
				}

				void SetText ()
				{
						// An empty key leaves the authored text unchanged.
						if (localizationKey != string.Empty) {
								// A key missing from the master comes back unchanged and is shown
								// as is.
								textComponent.text = GameSingleton<TextLocalizeManager>.Instance.GetText (localizationKey, localizationValueList);
						}
				}
		}
}
