/*
 * Process-wide key-to-object store reached through Singleton<Heap>.Instance; MasterManager
 * registers each master under its name and looks it up by class name.
 */
using System.Collections.Generic;

using MiniJSON;

using Client.Framework.Core;
using Client.Framework.Dao.Master;

namespace Client.Framework.Dao
{
	public class Heap : Singleton<Heap>
	{
		private Dictionary<string, object> data = new Dictionary<string, object>();
		public Heap ()
		{
			
		}

		/// <summary>
		/// ヒープ内をクリアする
		/// </summary>
		public void AllClear()
		{
			data.Clear();
		}

		/// <summary>
		/// 既にキーが登録されているかどうか
		/// </summary>
		public bool HasKey( string key )
		{
			return data.ContainsKey( key );
		}

		/// <summary>
		/// データをヒープに登録する
		/// </summary>
		public void Set( string key, object value )
		{
			// Dictionary.Add throws on a key already present, so reloading needs AllClear or a
			// HasKey check first.
			data.Add( key, value );
		}

		/// <summary>
		/// キーからデータを取得する
		/// </summary>
		public object Get( string key )
		{
			object value;
			if( data.TryGetValue( key, out value ) == false )
			{
				// A missing key gives null, not an exception.
				value = null;
			}
			return value;
		}
	}
}
