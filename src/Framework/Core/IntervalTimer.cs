/*
 * Tracks countdowns by key as Unix finish times in seconds. Each time is saved to UserData and
 * cached in memory, so after a restart it is read back from the saved data.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Dao;

namespace Client.Framework.Core
{
	internal class IntervalTimer
	{
		private static IntervalTimer instance;
		public static IntervalTimer Instance
		{
			get
			{
				if (instance == null) {
					instance = new IntervalTimer();
				}
				return instance;
			}
		}

		private Dictionary<string, long> timers = new Dictionary<string, long>();

		public void SetIntreval(string key, int sec_time)
		{
			// Example: at time 1000, a 60-second interval ends at 1060, and GetRestTime at 1030
			// returns 30.
			long finishTime = Utility.GetUnixTime() + sec_time;
			UserData.Instance.SetInt(key, (int)finishTime, true);
			timers[key] = finishTime;
		}

		public long GetFinishTime(string key)
		{
			if (!timers.ContainsKey(key)) {
				// A key that was never set reads as 0, which counts as already finished.
				timers[key] = UserData.Instance.GetInt(key, 0);
			}
			return timers[key];
		}

		public bool IsFinished(string key)
		{
			long nowTime = Utility.GetUnixTime();
			return GetFinishTime(key) <= nowTime ? true : false;
		}

		public int GetRestTime(string key)
		{
			long nowTime =Utility.GetUnixTime(); 
			return (int)(GetFinishTime(key) - nowTime);
		}
	}
}
