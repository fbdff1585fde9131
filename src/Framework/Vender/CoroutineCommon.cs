using System;
using System.Collections;
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.Vender
{
	/// <summary>
	/// シーンをまたいで生きているオブジェクトでコルーチンを回す
	/// </summary>
	public class CoroutineCommon : GameSingleton<CoroutineCommon>
	{
		/// <summary>
		/// seconds秒後にactionを呼ぶ
		/// </summary>
		public static void CallWaitForSeconds(float seconds, Action action)
		{
			Instance.StartCoroutine(Instance._CallWaitForSeconds(seconds, action));
		}

		IEnumerator _CallWaitForSeconds(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}
	}
}
