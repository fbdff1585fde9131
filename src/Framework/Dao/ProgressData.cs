/*
 * Keeps named timers that survive restarts by mirroring each one into UserData under keys built
 * from a SaveKey name followed by the timer key. A Once timer only has a finish time. A Repeat
 * timer counts how many whole intervals have passed since its start, up to an optional finish
 * time. Entries are cached in _progressDict and loaded lazily from storage by _GetProgressWork,
 * which every query goes through. Times are Unix seconds from Utility.GetUnixTime.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Client.Framework.Dao
{
	/// <summary>
	/// 年数をまたぐ時間計算は一旦除外
	/// </summary>
	class ProgressData
	{
		/// <summary>
		/// Each name is used as a prefix: a timer key stamina would store its finish time under
		/// ProgressFinishTimestamina.
		/// </summary>
		enum SaveKey
		{
			ProgressType,
			ProgressFinishTime,
			ProgressStartTime,
			ProgressInterval,
			ProgressMax,
			ProgressCurrent,
		}
		private enum ProgressType
		{
			Once,
			Repeat,
		}

		private static ProgressData instance;
		private Dictionary<string, ProgressWork> _progressDict = new Dictionary<string, ProgressWork>();

		public static ProgressData Instance
		{
			get
			{
				if( instance == null ) instance = new ProgressData();
				return instance;
			}
		}

		/// <summary>
		/// 指定キーをクリアする
		/// キー自体が削除され、存在しない状態になる
		/// </summary>
		public void ClearKey( string key )
		{
			//	キーが存在していたら
			if( _GetProgressWork( key ) != null )
			{
				// Writing an empty type is what makes the timer read as absent, since
				// _GetProgressWork treats an empty stored type as missing; the stored entries
				// themselves remain.
				UserData.Instance.SetString( SaveKey.ProgressType.ToString() + key, string.Empty );
				UserData.Instance.SetInt( SaveKey.ProgressFinishTime.ToString() + key, 0 );
				UserData.Instance.SetInt( SaveKey.ProgressStartTime.ToString() + key, 0 );
				UserData.Instance.SetFloat( SaveKey.ProgressInterval.ToString() + key, 0 );
				_progressDict.Remove( key );
			}
		}

		/// <summary>
		/// 指定時間後に終了する
		/// </summary>
		public void SetOnce( string key, long interval )
		{
			long now_time = Client.Framework.Core.Utility.GetUnixTime();
			// Example: a now of 1000 and an interval of 60 give a finish time of 1060.
			long finishTime = now_time + interval;

			if( _progressDict.ContainsKey( key ) )
			{
				_progressDict[key].finishTime = finishTime;
			}
			else
			{
				_progressDict[key] = new ProgressWork( ProgressType.Once, now_time, finishTime, 0 );
			}

			// The stored record is rewritten in full, with the start set to now.
			_SaveUserData( key, ProgressType.Once, now_time, finishTime, 0 );
		}

		/// <summary>
		/// 指定毎に数値が増えていく
		/// </summary>
		public void SetRepeat( string key, long totalTime, float interval )
		{
			long now_time = Client.Framework.Core.Utility.GetUnixTime();
			long finishTime = now_time + totalTime;
			//	無限に進む場合は0設定
			if( totalTime == 0 )
			{
				// 0 means no end: IsFinished never reports true and GetAddNum never clamps.
				finishTime = 0;
			}


			if( _progressDict.ContainsKey( key ) )
			{
				_progressDict[key].interval = interval;
				_progressDict[key].startTime = now_time;
				_progressDict[key].finishTime = finishTime;
			}
			else
			{
				_progressDict[key] = new ProgressWork( ProgressType.Repeat, now_time, finishTime, interval );
			}

			_SaveUserData( key, ProgressType.Repeat, now_time, finishTime, interval );
		}

		/// <summary>
		/// セーブデータを上書き
		/// スタートタイムだけ更新、フィニッシュタイムは設定を引き継ぐ
		/// </summary>
		public void UpdateRepeat( string key )
		{
			long now_time = Client.Framework.Core.Utility.GetUnixTime();
			var pw = _GetProgressWork( key );
			if( pw != null )
			{
				// Restarting from now drops any partial interval: with an interval of 30 and 95
				// seconds elapsed, GetAddNum gave 3, and the remaining 5 seconds are not carried
				// over.
				pw.startTime = now_time;
				_UpdateSaveUserData( key, now_time );
			}
		}

		/// <summary>
		/// キーがあるかどうか
		/// </summary>
		/// <returns><c>true</c>, if key was ised, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public bool HasKey( string key )
		{
			// A timer found only in storage is also loaded into the cache by this call.
			return _GetProgressWork( key ) != null ? true : false;
		}

		/// <summary>
		/// 終了したら
		/// </summary>
		public bool IsFinished( string key )
		{
			ProgressWork progress = _GetProgressWork( key );
			if( progress == null )
			{
				return false; 
			}

			// A Repeat timer with finish time 0 never finishes.
			return 0 < progress.finishTime && progress.finishTime <= Client.Framework.Core.Utility.GetUnixTime() ? true : false;
		}

		/// <summary>
		/// 加算する数値を返す
		/// </summary>
		/// <returns>加算する数値</returns>
		/// <param name="key">Key.</param>
		public int GetAddNum( string key )
		{
			ProgressWork progress = _GetProgressWork( key );
			if( progress == null )
			{
				return 0;
			}
			if( progress.type == ProgressType.Once ) return 0;


			long now = Client.Framework.Core.Utility.GetUnixTime();

			//	終了時間が設けられていて、今の時間が終了時間を超えていたら終了時間までの秒数を返す
			if( progress.finishTime > 0 && progress.finishTime < now )
			{
				// Example: start 1000, interval 30, finish 1060, now 1095: now is clamped to 1060,
				// elapsed is 60 and the result is 2; without a finish time it would be 3.
				now = progress.finishTime;
			}
			float elapsed = now - progress.startTime;
			// Flooring counts only whole intervals.
			return (int)Mathf.Floor( elapsed / progress.interval );
		}

		private ProgressWork _GetProgressWork( string key )
		{
			//	キーがいたらその値を返す
			if( _progressDict.ContainsKey( key ) )
			{
				return _progressDict[key];
			}
			//	キーがいなかったらローカルを参照(read)
			string type = UserData.Instance.GetString( SaveKey.ProgressType.ToString() + key );
			//	ローカルにも登録されていなければ
			if( string.IsNullOrEmpty( type ) ) return null;

			// Times are stored as int and widened back to long in ProgressWork.
			int finishTime = UserData.Instance.GetInt( SaveKey.ProgressFinishTime.ToString() + key, 0 );
			int startTime = UserData.Instance.GetInt( SaveKey.ProgressStartTime.ToString() + key, 0 );
			float interval = UserData.Instance.GetFloat( SaveKey.ProgressInterval.ToString() + key );

			// Enum.Parse throws if the stored text is not a ProgressType name.
			ProgressType t = (ProgressType)Enum.Parse( typeof( ProgressType ), type);
			_progressDict[key] = new ProgressWork( t, startTime, finishTime, interval );
			return _progressDict[key];
		}

		/// <summary>
		/// ローカルデータの作成
		/// </summary>
		private void _SaveUserData( string key, ProgressType type, long startTime, long finishTime, float interval )
		{
			UserData.Instance.SetString( SaveKey.ProgressType.ToString() + key, type.ToString() );
			// The casts narrow the long Unix seconds to int, since UserData stores whole numbers
			// as int.
			UserData.Instance.SetInt( SaveKey.ProgressFinishTime.ToString() + key, (int)finishTime );
			UserData.Instance.SetInt( SaveKey.ProgressStartTime.ToString() + key, (int)startTime );
			UserData.Instance.SetFloat( SaveKey.ProgressInterval.ToString() + key, interval );
		}

		/// <summary>
		/// ローカルデータの更新
		/// </summary>
		private void _UpdateSaveUserData( string key, long startTime )
		{
			// Only the start time is rewritten; the type, finish time and interval keep their
			// saved values.
			UserData.Instance.SetInt( SaveKey.ProgressStartTime.ToString() + key, (int)startTime );
		}

		/// <summary>
		/// 進捗管理用のクラス
		/// </summary>
		class ProgressWork
		{
			public ProgressType type;
			public long finishTime;
			public long startTime;
			public float interval;

			public ProgressWork( ProgressType type, long startTime, long finishTime, float interval )
			{
				this.type = type;
				this.startTime = startTime;
				this.finishTime = finishTime;
				this.interval = interval;
			}
		}
	}
}
