using System;
using System.Collections;

namespace Client.Framework.Dao
{
	public partial class MasterManager
	{
		/// <summary>
		/// 前回取得したバージョンを保存するキー
		/// </summary>
		const string MasterVersionKey = "MasterVersion_";

		/// <summary>
		/// RootMasterの一覧のうち、前回取得したものとバージョンが違うマスター(forceUpdateなら全て)を
		/// 1つずつ保存してからonSyncedを呼ぶ
		/// Resourcesのマスターはビルドに入っているので同期しない
		/// </summary>
		IEnumerator _SyncServer( Action onSynced, bool forceUpdate )
		{
			if( serverMode )
			{
				foreach( var master in masterList )
				{
					string masterName = master.master_name;
					string key = MasterVersionKey + masterName;
					if( !forceUpdate && UserData.Instance.GetInt( key, -1 ) == master.version && daoLoader.ExistFile( masterName ) )
					{
						continue;
					}

					bool saved = false;
					daoLoader.SaveMaster( masterName, () => { saved = true; } );
					while( !saved )
					{
						yield return null;
					}

					//	保存できたものだけバージョンを覚える
					if( daoLoader.ExistFile( masterName ) )
					{
						UserData.Instance.SetInt( key, master.version );
					}
				}
			}
			onSynced();
		}
	}
}
