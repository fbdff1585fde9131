/*
 * Keeps master JSON files under the app's persistent data folder: it fetches a master over HTTP
 * through Rest, writes the response body to Master/<name>.json, and later reads that file back
 * synchronously. Initialize must run first, since path stays null until then and GetFilePath would
 * fail. MasterManager drives it through IDaoLoader: SaveRootMaster or SaveMaster first, then
 * ExistFile and LoadJson.
 */
using System;
using System.IO;
using UnityEngine;

using Client.Framework.Core;

namespace Client.Framework.Dao.Loader
{
	/// <summary>
	/// サーバーからダウンロードする場合
	/// </summary>
	public class ServerDaoLoader : IDaoLoader
	{
		[SerializeField] private string RootMasterURL = "http://master.example/dao/get_rootmaster.php";
		[SerializeField] private string MasterURL = "http://master.example/dao/get_master.php";

		private string path;
		public ServerDaoLoader()
		{
			
		}

		public void Initialize()
		{
			path = Path.Combine( Application.persistentDataPath, "Master" );
		}

		///<summary>
		///	マスターファイルのファイルパスを返す
		///</summary>
		public string GetFilePath (string fileName)
		{
			// The .json extension is added here, so callers of ExistFile and LoadJson pass the
			// bare master name.
			return Path.Combine(path, fileName + ".json");
		}

		public bool ExistFile (string fileName)
		{
			return File.Exists(GetFilePath( fileName ));
		}

		/// <summary>
		/// RootMasterをサーバーからダウンロードする（必要であれば）
		/// RootMasterさえあらかじめ取ってくれば
		/// 他のマスターはローカルで保持できる
		/// </summary>
		public void SaveRootMaster (Action onCompleted)
		{
			_SaveMaster( "RootMaster", onCompleted, RootMasterURL );
		}

		/// <summary>
		/// マスターデータをサーバーからダウンロードする（必要であれば）
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="onCompleted">On completed.</param>
		public void SaveMaster( string file, Action onCompleted )
		{
			_SaveMaster( file, onCompleted, MasterURL );
		}

		private void _SaveMaster( string file, Action onCompleted, string urlpath )
		{
			string masterURL = urlpath;

			if( string.IsNullOrEmpty( file ) == false )
			{
				// With an empty name the bare URL is requested, and GetFilePath then yields a file
				// named .json inside the master folder.
				masterURL += "?master=" + file;
			}

			Debug.Log( "Load Master url => " + masterURL );

			GameSingleton<Rest>.Instance.GET( masterURL, ( WWW www ) =>
			{
				Debug.Log( "Load Master Loaded => " + www.text );

				string jsonstring = www.text;
				string filePath = GetFilePath( file );
				if( !IsInsideMasterDirectory( filePath ) )
				{
					Debug.LogWarning( "Master[" + file + "]の保存先がマスターディレクトリ外です" );
					onCompleted();
					return;
				}
				// When the body is empty nothing is written and any earlier file stays;
				// onCompleted runs either way.
				if( !string.IsNullOrEmpty( jsonstring ) )
				{
					Debug.Log( "Save Local Master file => " + filePath );
					//	未作成だったらディレクトリを作り直す
					if( !Directory.Exists( path ) )
					{
						Directory.CreateDirectory( path );
					}

					// The false argument overwrites the whole file instead of appending.
					StreamWriter sw = new StreamWriter(  filePath, false );
					sw.Write( jsonstring );
					sw.Close();
				}
				onCompleted();
			});
		}

		private bool IsInsideMasterDirectory( string filePath )
		{
			// Trailing separators are trimmed and one is added back, so with path /d/Master the
			// name ../x resolves to /d/x.json and is refused, a sibling folder such as
			// /d/MasterOld is refused too, and /d/Master/a.json passes.
			string basePath = Path.GetFullPath( path ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			return Path.GetFullPath( filePath ).StartsWith( basePath, StringComparison.Ordinal );
		}

		/// <summary>
		/// マスターデータをスクリプトで実体化して返す
		/// </summary>
		/// <param name="masterName">Master name.</param>
		public void LoadJson( string masterName, Action<string> onLoaded )
		{
			string filePath = GetFilePath( masterName );

			if( !ExistFile( masterName ) )
			{
				Debug.LogWarning( "Master[" + filePath + "]がありません" );
				onLoaded(string.Empty);
				return;
			}

			// Reading and calling back happen synchronously, so onLoaded has run before LoadJson
			// returns.
			string retString = File.ReadAllText( filePath );

			onLoaded( retString );
		}
	}
}
