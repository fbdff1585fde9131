using System;

namespace Client.Framework.Dao.Loader
{
	/// <summary>
	/// マスターデータの取得元
	/// </summary>
	public interface IDaoLoader
	{
		void Initialize();

		/// <summary>
		/// マスターファイルのファイルパスを返す
		/// </summary>
		string GetFilePath( string fileName );

		/// <summary>
		/// マスターファイルが存在しているかどうか
		/// </summary>
		bool ExistFile( string fileName );

		/// <summary>
		/// RootMasterを手元に保存する
		/// </summary>
		void SaveRootMaster( Action onCompleted );

		/// <summary>
		/// マスターを手元に保存する
		/// </summary>
		void SaveMaster( string file, Action onCompleted );

		/// <summary>
		/// マスターのJsonを返す。ない場合は空文字
		/// </summary>
		void LoadJson( string masterName, Action<string> onLoaded );
	}
}
