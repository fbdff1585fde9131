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
				UserData.Instance.SetInt( key, master.version );
			}
			onSynced();
		}
	}
}
