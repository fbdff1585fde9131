using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

using MiniJSON;

namespace Client.Framework.Dao.Master
{
	/// <summary>
	/// 全マスターデータ
	/// モデルは保持せず、中で辞書型を持つ
	/// </summary>
	public class MasterBase<T> where T : ModelBase, new()
	{
		/// <summary>
		/// ディクショナリキーを設定するプロパティ
		/// 初期値はクラスのFullName
		/// </summary>
		/// <value>The dictionary key.</value>
		protected string dictionaryKey;

		protected Dictionary<string, ModelBase> modelDict = new Dictionary<string, ModelBase>();

		/// <summary>
		/// Each list item must be a dictionary of one record; a duplicate DictionaryKey makes Add
		/// throw and aborts the whole master.
		/// </summary>
		public MasterBase(IList list)
		{
			modelDict.Clear();
			foreach (IDictionary param in list)
			{
				T model = new T ();
				model.Initialize( param );
				//	種別キー
				modelDict.Add( model.DictionaryKey, model );
			}
		}

		/// <summary>
		/// ディクショナリキーを公開するプロパティ
		/// </summary>
		/// <value>The dictionary key.</value>
		public virtual string DictionaryKey
		{
			get
			{
				// Defaults to the full name of the concrete master class.
				if( string.IsNullOrEmpty( dictionaryKey ) ) dictionaryKey = GetType().FullName;
				return dictionaryKey;
			}
		}

		/// <summary>
		/// マスターデータ全ての要素を返す
		/// </summary>
		/// <returns>The all record.</returns>
		public List<T0> GetAllRecord<T0>() where T0 : ModelBase
		{
			// Cast throws if T0 is not the stored model type.
			return modelDict.Values.Cast<T0>().ToList();
		}

		public List<T0> Where<T0>( Action<bool> func ) where T0 : ModelBase
		{
			return null;
		}

		/// <summary>
		/// model_keyに登録されてあるモデルを返す
		/// </summary>
		/// <returns>The record.</returns>
		/// <param name="modelkey">Model key.</param>
		public ModelBase GetRecord( string modelkey )
		{
			ModelBase model;
			// An unknown key returns null instead of throwing.
			if( modelDict.TryGetValue( modelkey, out model ) == false )
			{
				model = null;
			}
			return model;
		}
	}
}
