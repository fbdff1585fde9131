/*
 * Loads master data into the shared Heap in two stages. Initialize picks a loader from serverMode.
 * LoadRootMaster then fetches and parses the root master, whose records list every other master by
 * name, and LoadAll reads each listed master and registers it. CreateHeap turns each JSON array
 * into an instance of the class named like the master, and Get<T> fetches it back by that class
 * name. Loaded turns true only once LoadAll has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using MiniJSON;

using Client.Framework.Core;
using Client.Framework.Dao.Loader;
using Client.Framework.Dao.Master;

namespace Client.Framework.Dao
{
		
	public partial class MasterManager : GameSingleton<MasterManager>
	{
		/// <summary>
		/// AES with a 128-bit key in CBC mode with zero padding, over UTF-8 text with Base64
		/// output; Encrypt and Decrypt must share the same key, IV and settings.
		/// </summary>
		class Crypt
		{
			const string AesIV  = @"YOUR_AES_IV_16CH";
			const string AesKey = @"YOUR_AES_KEY_16C";

			/// <summary>
			/// AESで暗号化する
			/// </summary>
			/// <returns>The encrypt.</returns>
			/// <param name="text">Text.</param>
			public static string Encrypt( string text )
			{
				var aes = new System.Security.Cryptography.RijndaelManaged();
				aes.BlockSize = 128;//128bit:決められた値
				//	キーサイズ
				//	128bit/192bit/256bit
				aes.KeySize = 128;
				//	パディングモード
				aes.Padding = System.Security.Cryptography.PaddingMode.Zeros;
				//	暗号利用モード
				aes.Mode = System.Security.Cryptography.CipherMode.CBC;
				// The key and IV strings must encode to exactly 16 UTF-8 bytes to match the
				// 128-bit key and block sizes.
				aes.Key = System.Text.Encoding.UTF8.GetBytes( AesKey );
				aes.IV = System.Text.Encoding.UTF8.GetBytes( AesIV );

				// 暗号化
				System.Security.Cryptography.ICryptoTransform encrypt = aes.CreateEncryptor();
				var encrypted = new System.IO.MemoryStream();
				var cs = new System.Security.Cryptography.CryptoStream( encrypted, encrypt, System.Security.Cryptography.CryptoStreamMode.Write );
				var toEncrypt = System.Text.Encoding.UTF8.GetBytes( text );
				cs.Write( toEncrypt, 0, toEncrypt.Length );
				// FlushFinalBlock writes the last, zero-padded block; without it the tail of the
				// text would be missing from the output.
				cs.FlushFinalBlock();
				var encryptedByteArray = encrypted.ToArray();
				return Convert.ToBase64String( encryptedByteArray );
			}
			/// <summary>
			/// AESで復号化する
			/// </summary>
			/// <returns>The decrypt.</returns>
			/// <param name="cryptText">Crypt text.</param>
			public static string Decrypt( string cryptText )
			{
				var aes = new System.Security.Cryptography.RijndaelManaged();
				aes.BlockSize = 128;//128bit:決められた値
				//	キーサイズ
				//	128bit/192bit/256bit
				aes.KeySize = 128;
				//	パディングモード
				aes.Padding = System.Security.Cryptography.PaddingMode.Zeros;
				//	暗号利用モード
				aes.Mode = System.Security.Cryptography.CipherMode.CBC;
				aes.Key = System.Text.Encoding.UTF8.GetBytes( AesKey );
				aes.IV = System.Text.Encoding.UTF8.GetBytes( AesIV );
				System.Security.Cryptography.ICryptoTransform decrypt = aes.CreateDecryptor();

				var decryptTarget = Convert.FromBase64String( cryptText );
				// Zero padding cannot be told apart from data, so padding bytes inside this buffer
				// decode as NUL characters at the end of the string.
				var decryptedByteArray = new byte[decryptTarget.Length];
				var ms = new System.IO.MemoryStream( decryptTarget );
				var cs = new System.Security.Cryptography.CryptoStream( ms, decrypt, System.Security.Cryptography.CryptoStreamMode.Read );

				cs.Read( decryptedByteArray, 0, decryptedByteArray.Length );
				return System.Text.Encoding.UTF8.GetString(decryptedByteArray);
			}
		}

		/// <summary>
		/// 実際にマスターデータを管理するクラス
		/// デフォルトはサーバーから、
		/// Editor中はLocalから読み込むモード
		/// </summary>
		IDaoLoader daoLoader;

		/// <summary>
		/// サーバーからダウンロードしてくる場合
		/// </summary>
		[SerializeField] private bool serverMode = true;

		/// <summary>
		/// ゲーム内で使用するマスターデータの名前空間
		/// </summary>
		/// <value>The name of the game master namespace.</value>
		[SerializeField] private string gameMasterNamespace = "Client.Game.Model.Master";
		[SerializeField] private string rootMasterName = "RootMaster";

		private List<RootMasterModel> masterList = new List<RootMasterModel>();

		public bool Loaded{ get; private set; }

		public MasterManager()
		{
		}
		
		/// <summary>
		/// Must run before any load call: daoLoader is null until here, and the server loader's
		/// path is set by its own Initialize.
		/// </summary>
		public void Initialize()
		{
			if( serverMode )
			{
				daoLoader = new ServerDaoLoader();
			}
			else
			{			
				daoLoader = new ResoucesDaoLoader();
			}

			daoLoader.Initialize();
		}

		/// <summary>
		/// RootMasterを読み込む
		/// </summary>
		/// <param name="onLoaded"></param>
		public void LoadRootMaster( Action<bool> onLoaded )
		{
			Debug.Log( "Master.LoadRootMater..." );
			//	RootMasterをセーブ
			daoLoader.SaveRootMaster( () => 
			{
				// With the server loader, a failed download still leads to true when a file saved
				// on an earlier run exists.
				if( daoLoader.ExistFile( rootMasterName ) == false )
				{
					onLoaded( false );
				}
				else
				{
					//	RootMasterをロード
					daoLoader.LoadJson( rootMasterName, ( rootJson ) =>
					{
						// The root master class lives in this framework's Dao.Master namespace,
						// while game masters use gameMasterNamespace.
						string ns = typeof(MasterManager).Namespace + ".Master";
						CreateHeap( rootMasterName, rootJson, ns );
						// Get finds it because rootMasterName and the RootMaster class name are
						// the same string.
						var rootMaster = Get<RootMaster>();
						masterList = rootMaster.GetAllRecord<RootMasterModel>();
						onLoaded( true );
					} );
				}
			} );
		}

		/// <summary>
		/// サーバーからダウンロード、前回と同じだったら無視
		/// </summary>
		public void SyncServer( Action onSynced, bool forceUpdate = false )
		{
			StartCoroutine( _SyncServer( onSynced, forceUpdate ) );
		}

		/// <summary>
		/// ヒープ上にマスターデータを登録
		/// </summary>
		/// <param name="onLoaded">On loaded.</param>
		public void LoadAll( Action onLoaded )
		{
			// The server loader answers at once, but the Resources loader calls back later, so
			// Loaded turns true only after the last callback and the loop have run.
			int pending = masterList.Count + 1;
			// Example with two masters: pending starts at 3, the two callbacks bring it to 1, and
			// the call after the loop brings it to 0; with no masters the final call alone sets
			// Loaded.
			Action done = () => { if( --pending == 0 ) { Loaded = true; onLoaded(); } };
			foreach( var master in masterList)
			{
				string masterName = master.master_name;
				daoLoader.LoadJson( masterName, ( json ) =>
				{
					// An empty result means the file was missing; it is skipped but still counted,
					// so Loaded can turn true with some masters absent from the heap.
					if( !string.IsNullOrEmpty( json ) )
					{
						CreateHeap( masterName, json, gameMasterNamespace  );
					}
					done();
				} );
			}
			done();
		}

		/// <summary>
		/// JsonからModelのリストを生成し、ヒープに登録する
		/// 文字列を解析してClassをnamespaceから生成するため
		/// 実行速度、処理速度はかなり犠牲にしている
		/// </summary>
		/// <param name="masterName">Master name.</param>
		/// <param name="json">Json.</param>
		void CreateHeap( string masterName, string json, string masterNamespace )
		{
			// The JSON must be a top-level array of objects; each object becomes one model in the
			// master's constructor.
			var param = Json.Deserialize(json) as IList;
			var fullClassPath = masterNamespace + "." + masterName;

			Debug.Log( "full path: " + fullClassPath );
			//	masterNameからClassを生成
			Type t = Type.GetType(fullClassPath, false);
			Debug.Assert( t != null, masterName + " Classが定義されてない、もしくはnamespaceが違います![" + fullClassPath + "]" );

			// Each master class needs a public constructor taking IList, as RootMaster has.
			ConstructorInfo constructorInfo = t.GetConstructor( new Type[]{ typeof(IList)} );
			Debug.Assert( constructorInfo != null, masterName + " コンストラクタの生成に失敗しました" );

			//	ヒープに登録
			Debug.Log( "Set" );
			// Heap.Set adds, so registering the same master name twice throws unless the heap was
			// cleared in between.
			Heap.Instance.Set( masterName, constructorInfo.Invoke( new object[]{ param } ) );
		}

		/// <summary>
		/// ヒープからマスターを取得
		/// クラスの名前をキーにヒープから取得する
		/// そのため、ヒープにはモデルクラス名で登録されている
		/// それを吸収するために、マスター側の定義クラスと
		/// モデルクラスと名前を同じにしてある
		/// </summary>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public T Get<T>()
		{
			// Only the short class name is used, so two master classes with the same name in
			// different namespaces would share one heap key.
			string masterName = typeof( T ).Name;
			return (T)Heap.Instance.Get( masterName );
		}
	}
}
