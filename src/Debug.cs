/*
 * Wraps UnityEngine.Debug so that every log, assert, break and line draw is dropped unless Unity
 * reports a debug build. Because this class sits in the global namespace, plain `Debug` in the
 * other files resolves to it rather than to UnityEngine.Debug, even where UnityEngine is imported.
 */
using UnityEngine;

//	ログ機能のカスタムクラス
//	リリースビルドのときはログを吐かせない仕組み
public static class Debug
{
	public static void Assert(bool flag, string message = "Assert Failed!!")
	{
		if( !isDebugBuild ) return;
		if( flag ) return;

		LogError( message );
		Break();
	}

	/// <summary>
	/// This overload needs no debug-build check of its own for output, because LogError and Break
	/// each return at once outside a debug build.
	/// </summary>
	public static void Assert(bool flag, object message)
	{
		if( flag ) return;
		LogError( message );
		Break();
	}

	public static void Break()
	{
		if( !isDebugBuild ) return;
		// Pauses play mode in the editor.
		UnityEngine.Debug.Break();
	}

	public static void Log(object message)
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.Log( message );
	}

	public static void Log(object message, Object context)
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.Log( message, context );
	}

	public static void LogError(object message)
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.LogError( message );
	}

	public static void LogError(object message, Object context)
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.LogError( message, context );
	}

	public static void LogWarning(object message)
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.LogWarning( message );
	}

	public static void LogWarning(object message, Object context)
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.LogWarning( message, context );
	}

	public static void DrawLine(Vector3 v1, Vector3 v2, Color c)
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.DrawLine( v1, v2, c );
	}

	public static void WriteLine( object message )
	{
		if( !isDebugBuild ) return;
		UnityEngine.Debug.Log( message );
	}

	/// 現在稼動中の環境がデバッグ用がどうか
	public static bool isDebugBuild
	{
		get
		{
			// Every wrapper here reads this on each call, so the gate is never cached.
			return UnityEngine.Debug.isDebugBuild;
		}
	}
}
