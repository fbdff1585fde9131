namespace Client.Framework.Core
{
	/// <summary>
	/// ログ出力。リリースビルドで出さない仕組みはDebugに任せる
	/// </summary>
	public static class Logger
	{
		public static void Log(object message)
		{
			Debug.Log(message);
		}
	}
}
