using UnityEngine;
using System;
using System.IO;

using MiniJSON;

using Client.Framework.Core;
using Client.Framework.Resource;

namespace Client.Framework.Dao.Loader
{
	/// <summary>
	/// Resourcesからロードする場合
	/// </summary>
	public class ResoucesDaoLoader : IDaoLoader
	{
		/// <summary>
		/// Paths are relative to a Resources folder and carry no ".json" extension, as Resources
		/// lookups expect.
		/// </summary>
		private string path = "Texts/Master";
		public ResoucesDaoLoader()
		{
			
		}

		public void Initialize()
		{}

		/// <summary>
		/// マスターファイルのファイルパスを返す
		/// </summary>
		/// <returns>The file path.</returns>
		/// <param name="fileName">File name.</param>
		public string GetFilePath( string fileName )
		{
			return Path.Combine( path, fileName );
		}

		/// <summary>
		/// マスターファイルが存在しているかどうか
		/// </summary>
		/// <returns><c>true</c>, if file was existed, <c>false</c> otherwise.</returns>
		/// <param name="fileName">File name.</param>
		public bool ExistFile( string fileName )
		{
			return UnityEngine.Resources.Load<TextAsset>( GetFilePath( fileName ) ) != null;
		}

		/// <summary>
		/// Resource masters ship with the build, so there is nothing to download and the callback
		/// is invoked at once.
		/// </summary>
		public void SaveRootMaster( Action onCompleted )
		{
			onCompleted();
		}

		public void SaveMaster( string file, Action onCompleted )
		{
			onCompleted();
		}

		/// <summary>
		/// マスターデータをスクリプトで実体化して返す
		/// </summary>
		/// <param name="masterName">Master name.</param>
		/// <param name="onLoaded">On loaded.</param>
		public void LoadJson( string masterName, Action<string> onLoaded )
		{
			string filePath = GetFilePath( masterName );
			// The load is asynchronous; the text is read only after ResourcesLoaded fires its
			// callback.
			GameSingleton<ResourceManager>.Instance.LoadTextAssets( new string[]{ filePath } );

			GameSingleton<ResourceManager>.Instance.ResourcesLoaded( () =>
			{
				Debug.Log( "resouces Loaded:" + filePath );
				TextAsset asset = GameSingleton<ResourceManager>.Instance.Get<TextAsset>( filePath );
				if( asset == null )
				{
					Debug.LogWarning( "Master[" + masterName + ".json]がありません" );
					// An empty string tells the caller that the master is missing; callers skip
					// empty JSON.
					onLoaded( string.Empty );
				}
				else
				{
					Debug.Log( "Asset json:" + asset.text );	
					onLoaded( asset.text );
				}
			} );
		}
	}
}
