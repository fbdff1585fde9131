// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUILayoutOption) (the Unity engine is not
// available here): nothing is drawn; each control adds a text line to the frame's list ("label", "[button]",
// "field: text"; the controls of a horizontal group share one line). The host presses a button by its label
// (PressButton) and types into the next text field (TypeText); DrawnLines holds the lines drawn in the current
// frame (after Engine.Step returns: that frame's OnGUI pass).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		GUILayoutOption() { }
	}

	public class GUI
	{
		public static Color color = Color.white;

		static List<string> lines = new List<string>();
		static List<string> row;
		static int linesFrame = -1;
		static string pressedLabel, typedText;

		// The next Button call with this label returns true, once.
		public static void PressButton(string label) { pressedLabel = label; }
		// The next TextField call returns this text, once.
		public static void TypeText(string text) { typedText = text; }

		public static List<string> DrawnLines { get { return linesFrame == Time.frameCount ? lines : new List<string>(); } }

		// The first control of a frame starts that frame's list.
		static void Sync()
		{
			if (linesFrame == Time.frameCount) return;
			linesFrame = Time.frameCount;
			lines = new List<string>();
			row = null;
		}

		internal static void Draw(string line)
		{
			Sync();
			(row ?? lines).Add(line);
		}

		internal static void BeginRow() { Sync(); row = new List<string>(); }

		internal static void EndRow()
		{
			List<string> r = row;
			row = null;
			if (r != null && r.Count > 0) Draw(string.Join("  ", r));
		}

		internal static bool Click(string label)
		{
			Draw("[" + label + "]");
			if (label != pressedLabel) return false;
			pressedLabel = null;
			return true;
		}

		internal static string Field(string text)
		{
			if (typedText != null) { text = typedText; typedText = null; }
			Draw("field: " + text);
			return text;
		}

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Click(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.BeginRow(); }
		public static void EndHorizontal() { GUI.EndRow(); }
	}
}
