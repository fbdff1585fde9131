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
		/// 保存できなかったもののバージョンは記録せず、次の同期で取り直す
		/// </summary>
		IEnumerator _SyncServer( Action onSynced, bool forceUpdate )
		{
			foreach( var master in masterList )
			{
				string key = MasterVersionKey + master.master_name;
				if( !forceUpdate && UserData.Instance.GetInt( key, -1 ) == master.version )
				{
					continue;
				}

				bool saved = false;
				daoLoader.SaveMaster( master.master_name, () => { saved = true; } );
				while( !saved )
				{
					yield return null;
				}
				// SaveMaster calls back on a failed download too: only a saved file keeps its version
				if( daoLoader.ExistFile( master.master_name ) )
				{
					UserData.Instance.SetInt( key, master.version );
				}
			}
			onSynced();
		}
	}
}
