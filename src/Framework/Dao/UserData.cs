/*
 * Wraps PlayerPrefs storage in a lazily created singleton. With DEBUG false, as set here, reads
 * and writes go through EncryptedPlayerPrefs; with it true they use plain PlayerPrefs. Each setter
 * also flushes to disk by default and records the value in valueDict.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.Framework.Dao
{
	public class UserData
	{
		private static UserData instance;
		//	何のデータ型かを保持しておく
		Dictionary<string, object> valueDict = new Dictionary<string, object>();
		static bool DEBUG = false;

		public static UserData Instance
		{
			get
			{
				if( instance == null )
				{
					// EncryptedPlayerPrefs.keys is assigned only here, so code that reaches
					// EncryptedPlayerPrefs other than through this class needs Instance to have
					// been read first.
					instance = new UserData();
					//	初期化
					EncryptedPlayerPrefs.keys = new string[]{ "PLACEHOLDER_KEY_1", "PLACEHOLDER_KEY_2", "PLACEHOLDER_KEY_3", "PLACEHOLDER_KEY_4", "PLACEHOLDER_KEY_5" };
				}
				return instance;
			}
		}

		/// <summary>
		/// 全てのデータをクリアする
		/// </summary>
		public void AllClear()
		{
			// Deletes every PlayerPrefs entry of the app, not only those written through this
			// class.
			PlayerPrefs.DeleteAll();
			valueDict.Clear();
		}

		/// <summary>
		///	ディスクにデータを保存する
		/// </summary>
		public void Save()
		{
			PlayerPrefs.Save();
		}

		/// <summary>
		///	指定したキー名が存在する場合にTRUEを返す
		/// </summary>
		public bool HasKey( string key )
		{
			if( DEBUG )
			{
				return PlayerPrefs.HasKey( key );	
			}
			else
			{
				return EncryptedPlayerPrefs.HasKey( key );
			}
		}

		/// <summary>
		///	指定したキー名のデータを削除する
		/// </summary>
		public void DeleteKey( string key )
		{
			if( DEBUG )
			{
				PlayerPrefs.DeleteKey( key );
			}
			else
			{
				EncryptedPlayerPrefs.DeleteKey( key );
			}
		}

		/// <summary>
		///	指定したキー名でIntデータを保存する
		/// </summary>
		public void SetInt( string key, int value, bool save = true )
		{
			if( DEBUG )
			{
				PlayerPrefs.SetInt( key, value );
			}
			else
			{
				EncryptedPlayerPrefs.SetInt( key, value );
			}
			// With save left true, each call writes to disk, so ProgressData's four setter calls
			// per timer cause four flushes; passing false and calling Save once batches them.
			if( save ) PlayerPrefs.Save();


			valueDict[key] = value;

		}
		/// <summary>
		///	指定したキー名でIntデータを取得する
		///	指定したキー名のデータが存在しないとき、def_valueを返す
		///	def_valueに記載がない場合0になる
		/// </summary>
		public int GetInt( string key, int def_value = 0 )
		{
			if( DEBUG )
			{
				return PlayerPrefs.GetInt( key, def_value );
			}
			else
			{
				// A missing key returns def_value, which is 0 unless given.
				return EncryptedPlayerPrefs.GetInt( key, def_value );
			}
		}

		/// <summary>
		///	指定したキー名でFloatデータを保存する
		/// </summary>
		public void SetFloat( string key, float value, bool save = true )
		{
			if( DEBUG )
			{
				PlayerPrefs.SetFloat( key, value );
			}
			else
			{
				EncryptedPlayerPrefs.SetFloat( key, value );
			}
			if( save )PlayerPrefs.Save();

			valueDict[key] = value;
		}

		/// <summary>
		///	指定したキー名でFloatデータを取得する
		///	指定したキー名のデータが存在しないとき、0を返す
		/// </summary>
		public float GetFloat( string key )
		{
			if( DEBUG )
			{
				return PlayerPrefs.GetFloat( key, 0f );
			}
			else
			{
				// Unlike GetInt, the default here is fixed at 0.
				return EncryptedPlayerPrefs.GetFloat( key, 0f );
			}
		}
		/// <summary>
		///	指定したキー名でStringデータを保存する
		/// </summary>
		public void SetString( string key, string value, bool save = true)
		{
			if( DEBUG )
			{
				PlayerPrefs.SetString( key, value );
			}
			else
			{
				EncryptedPlayerPrefs.SetString( key, value );
			}

			if( save ) PlayerPrefs.Save();

			valueDict[key] = value;
		}

		/// <summary>
		///	指定したキー名でStringデータを取得する
		///	指定したキー名のデータが存在しないとき、empty値を返す
		/// </summary>
		public string GetString( string key )
		{
			if( DEBUG )
			{
				return PlayerPrefs.GetString( key, string.Empty );
			}
			else
			{
				// A missing key yields string.Empty, which ProgressData reads as no timer.
				return EncryptedPlayerPrefs.GetString( key, string.Empty );
			}
		}
	}
}
