/*
 * Small helpers: current Unix time, bit-flag tests, newline-escape conversion, a component lookup
 * that complains when the component is missing, and a reflection dump of public fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using Client.Framework.Core;

namespace Client.Framework.Core
{

	public static class Utility
	{
		public static long GetUnixTime()
		{
			DateTime epoch = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );
			DateTime now = DateTime.Now.ToUniversalTime();

			// Whole seconds since the Unix epoch in UTC; the cast drops the fraction.
			return ( long )( now - epoch ).TotalSeconds;
		}

		/// <summary>
		/// 特定ビットたっているかどうか調べる
		/// </summary>
		public static bool IsBit(int flag, int bit)
		{
			// True when any bit of the mask is set: flag 6 with bit 4 gives true, and with bit 9
			// gives false.
			return((flag & bit) == 0) ? false : true;
		}

		/// <summary>
		/// 指定ビットの成分をフラグから削除
		/// </summary>
		public static void ClearBit(ref int flag, int bit)
		{
			// Example: flag 7 with bit 2 becomes 5.
			flag = flag & ~bit; //ビット反転→元のビットを削除
		}

		/// <summary>
		/// 改行を変換した文字列を返す
		/// </summary>
		public static string ConvertString(string str)
		{
			// Turns the two-character sequence of a yen sign followed by n into a real newline.
			return str.Replace("¥n", "\n");
		}

		/// <summary>
		/// GameObjectからSystemBehaviourのコンポーネントを取得（無かったらエラー）
		/// </summary>
		public static T GetSafeComponent<T>(this GameObject obj) where T : SystemBehaviour
		{
			T component = obj.GetComponent<T>();
			if (component == null)
			{
				Debug.LogError("Expected to find component of type "
					+ typeof(T) + " but found none", obj);
				// Debug.Break only pauses, so null is still returned and callers must handle it.
				Debug.Break();
			}
			return component;
		}
	}

	/// <summary>
	/// クラスのメンバーをダンプする
	/// </summary>
	internal static class VarDump
	{
		public static string[] Dump( object obj )
		{
			List<string> list = new List<string>();
			// GetFields without flags returns public fields only, so properties and private fields
			// are not dumped.
			FieldInfo[] fis = obj.GetType().GetFields();

			foreach( var fi in fis )
			{
				string str = string.Format( "{0}={1}", fi.Name, fi.GetValue( obj ) );
				Debug.Log( str );
				list.Add( str );
			}

			return list.ToArray();
		}
	}

}
