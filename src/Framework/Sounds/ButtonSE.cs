/*
 * Adds a click listener to the attached Button that plays the serialized sound effect through
 * SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Core;
using Client.Framework.Scene;
using UnityEngine.Events;

namespace Client.Framework.Sounds
{
		//ボタンをクリックすると効果音鳴る。サウンドマネージャー　 SEの呼び出し　
		[RequireComponent (typeof(Button))]
		public class ButtonSE : SystemBehaviour
		{
				[SerializeField]
				string seName = "click";

				Button button;

				bool initalize = false;
				void Awake ()
				{
						// The flag keeps a repeated Awake call from adding the listener twice.
						if (initalize) {
								return;
						}				
						initalize = true;
						if (button == null) {
								button = GetComponent <Button> ();
						}
						if (button != null) {
								button.onClick.AddListener (OnClick);
						}
				}

				void OnClick ()
				{
						GameSingleton <SoundManager>.Instance.PlaySE (seName);
				}
		}
}
