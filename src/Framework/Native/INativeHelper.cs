using System;

namespace Client.Framework.Native
{
		/// <summary>
		/// プラットフォームごとのネイティブ機能
		/// </summary>
		public interface INativeHelper
		{
				void SetLocalNotification (string comment, DateTime dateTime);

				void ClearLocalNitification ();

				/// <summary>
				/// 結果はcallback_objという名前のオブジェクトのcallback_methodにSendMessageで返る
				/// </summary>
				void Tweet (string text, string url, string img_file, string callback_obj, string callback_method);
		}
}
