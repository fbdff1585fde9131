/*
 * Sets the system language through an environment variable, loads the text master and checks the
 * text a TextLocalize label shows for a key, with "3" as the format value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Client.Framework.Core;
using Client.Framework.TextFont;

namespace Game.Tests
{
	public class TextLocalizeTests : EngineTest
	{
		// The shipped Masters/TextModel: the entry in the system language, formatted with the values; a missing key shows itself.
		[Theory]
		[InlineData("Japanese", "firefly_count", "ホタルが3匹になりました！")]
		[InlineData("English", "firefly_count", "3 fireflies now!")]
		[InlineData("English", "no_such_key", "no_such_key")]
		public void TextShowsTheMasterEntryForItsKey(string language, string key, string expected)
		{
			// The finally block clears the variable so later tests read the default language.
			Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
			try {
				GameSingleton<TextLocalizeManager>.Instance.Initialze();
				// Initialize loads asynchronously, so the run gives it time before the label asks.
				Run(0.2f);
				var text = new GameObject("Label", typeof(RectTransform), typeof(Text)).AddComponent<TextLocalize>();
				text.ReplaceTextByKey(key, "3");
				Run(0.1f);
				Assert.Equal(expected, text.GetComponent<Text>().text);
			} finally {
				Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
			}
		}
	}
}
