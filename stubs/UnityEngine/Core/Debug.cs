// Stand-in for UnityEngine's Debug (the Unity engine is not available here): logs go to standard error and to
// Application.logMessageReceived; this is a debug build.
using System;

namespace UnityEngine
{
	/// <summary>
	/// DrawLine draws nothing and Break does not pause, unlike Unity's editor, which shows the line
	/// and pauses play mode.
	/// </summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { }

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + text + (stackTrace == "" ? "" : "\n" + stackTrace));
			Application.RaiseLog(text, stackTrace, type);
		}
	}
}
