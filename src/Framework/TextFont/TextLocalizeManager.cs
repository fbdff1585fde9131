/*
 * Loads a JSON text master through ResourceManager and maps each entry's id to its Japanese or
 * English text, chosen by the device language. GetText returns the mapped string, formatted with
 * any arguments. When the id is absent it returns the key itself, which includes calls made before
 * the asynchronous load completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Game.Model;
using Client.Framework.Core;
using Client.Framework.Resource;

namespace Client.Framework.TextFont
{
		public class TextLocalizeManager : GameSingleton<TextLocalizeManager>
		{
				bool initialzed = false;

				[SerializeField]
				string TextMasterFilePath = "Masters/TextModel";

				Dictionary<string , string> stringDict = new Dictionary<string, string> ();

				public void Initialze ()
				{
						LoadTextMaster ();
				}

				void LoadTextMaster ()
				{
						GameSingleton <ResourceManager>.Instance.LoadTextAssets (TextMasterFilePath);
						// Runs once ResourceManager reports no loads pending, so the asset is
						// already cached.
						GameSingleton <ResourceManager>.Instance.ResourcesLoaded (() => {
								TextAsset asset = GameSingleton <ResourceManager>.Instance.Get<TextAsset> (TextMasterFilePath);
								List <TextModel> list = JsonMapper.ToObject<List <TextModel>> (asset.text);
								list.ForEach (model => {
										// Any system language other than Japanese uses the English
										// text.
										string word = Application.systemLanguage == SystemLanguage.Japanese ? model.jp : model.en;										
										// A later entry with the same id overwrites an earlier
										// one.
										stringDict [model.id] = word;
								});
								initialzed = true;
						});
				}

				public string GetText (string key, params object[] replacement)
				{
						if (!stringDict.ContainsKey (key)) {
								Debug.Log ("テキストマスタに" + key + "が存在しません");
								return key;
						}
						if (replacement == null || replacement.Length == 0) {
								return stringDict [key];
						} else {
								// string.Format throws FormatException when the text uses a
								// placeholder beyond the arguments, for example {1} with one
								// argument.
								return string.Format (stringDict [key], replacement);
						}
				}
		}
}
