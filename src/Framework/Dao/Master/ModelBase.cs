using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

namespace Client.Framework.Dao.Master
{
	/// <summary>
	/// CSVから読み込むためのクラス
	/// CSVを順に読み込んで要素ごとに登録していくので、
	/// 要素番号はサブクラスで管理
	/// </summary>
	public class ModelBase
	{
		/// <summary>
		/// ディクショナリキーを設定するプロパティ
		/// デフォルト値は自身の持つIDから登録される
		/// こちらの値を変更すると格納するキーとして使用される
		/// </summary>
		/// <value>The dictionary key.</value>
		protected string dictionaryKey;

		/// <summary>
		/// -1 marks a record whose data had no id; its key is then "-1".
		/// </summary>
		int _id = -1;

		protected ModelBase()
		{
		}

		public ModelBase( IDictionary dictionary )
		{
			Initialize( dictionary );
		}

		/// <summary>
		/// ディクショナリキーを公開するプロパティ
		/// </summary>
		/// <value>The dictionary key.</value>
		public virtual string DictionaryKey
		{
			get
			{
				// The key is fixed on first read, so changing id afterwards does not move the
				// record.
				if( string.IsNullOrEmpty( dictionaryKey ) ) dictionaryKey = id.ToString();
				return dictionaryKey;
			}
		}

		public int id
		{
			get{ return _id; }
			set{ _id = value; }
		}

		public virtual void Initialize( IDictionary dictionary )
		{
			//	自分の型を取得
			Type my_type = this.GetType();

			foreach( DictionaryEntry entry in dictionary )
			{
				// JSON keys must match public property names exactly; unknown keys are ignored.
				PropertyInfo pi = my_type.GetProperty( entry.Key as string );
				// ChangeType converts MiniJSON numbers, which arrive as long or double, into the
				// property type; a value it cannot convert throws. A null JSON value leaves the
				// property as it is.
				if(  pi != null && entry.Value != null ) pi.SetValue( this, System.Convert.ChangeType( entry.Value, pi.PropertyType ), null );
				Debug.Log( "Init type:" + my_type.ToString() + " / entry:" + entry.Key.ToString() + " / pi:" + pi + " / value:" + entry.Value );
			}
		}

		/// <summary>
		/// クラス内のメンバをDictionary化する
		/// </summary>
		/// <returns>The dict.</returns>
		public virtual IDictionary ToDict()
		{
			var dict = new Dictionary<string, object>();
			Type type = this.GetType();
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			foreach( var pi in type.GetProperties( flags ) )
			{
				// Only non-indexed properties with both a getter and some setter are copied, so
				// Initialize can write them back.
				if( pi.GetGetMethod() == null || pi.GetSetMethod(true) == null || pi.GetIndexParameters().Length > 0 )
					continue;

				dict.Add( pi.Name, pi.GetValue(this, null) );
			}
			return dict;
		}


		/// <summary>
		/// 内容をコピーして返す
		/// </summary>
		/// <returns>The clone.</returns>
		public virtual ModelBase Clone()
		{
			Type type = this.GetType();
			IDictionary dict = this.ToDict();
			// Built as MasterBase builds its records: the parameterless constructor, then Initialize.
			var ctor = type.GetConstructor( Type.EmptyTypes );
			ModelBase clone = ctor.Invoke( null ) as ModelBase;
			clone.Initialize( dict );
			return clone;
		}
	}
}
