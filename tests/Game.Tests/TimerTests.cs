/*
 * Checks that ProgressTimer, ProgressData and IntervalTimer count from the Unix times they save in
 * UserData, so a restart resumes them. Shift moves a saved time back to stand for time away, and
 * Fresh or Engine.Reset then makes the timer read it again. Repeat timers count whole intervals
 * and keep the remainder for the next one.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Client.Framework.Core;
using Client.Framework.Dao;

namespace Game.Tests
{
	public class TimerTests : EngineTest
	{
		/// <summary>Drops the in-memory instance that a plain singleton keeps in its static "instance" field, as a restart would.</summary>
		internal static void Fresh<T>()
		{
			// Reflection needs a private static field named exactly "instance"; the next Instance
			// access builds the object again from UserData.
			typeof(T).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		/// <summary>Moves a saved time, as if that much time had passed while the game was closed.</summary>
		static void Shift(string key, int seconds)
		{
			UserData.Instance.SetInt(key, UserData.Instance.GetInt(key) + seconds);
		}

		static long Now { get { return Utility.GetUnixTime(); } }

		[Fact]
		public void ProgressTimerOneShotReportsOnceWhenItsFinishTimeComes()
		{
			var got = new List<string>();
			ProgressTimer.Instance.onFinished += (key, count) => got.Add(key + count);
			ProgressTimer.Instance.SetOnce("soon", 1);
			ProgressTimer.Instance.SetOnce("later", 100);
			var clock = Stopwatch.StartNew();
			// Polls for up to 2.5 seconds, long enough for the one-second timer but far short of
			// the 100-second one.
			while (got.Count == 0 && clock.ElapsedMilliseconds < 2500) {
				ProgressTimer.Instance.ForceUpdate();
				Thread.Sleep(20);
			}
			// A second update must not report "soon" again.
			ProgressTimer.Instance.ForceUpdate();
			Assert.Equal(new[] { "soon1" }, got);

			Engine.Reset();
			ProgressTimer.Instance.Initialize();
			// The finished one-shot is dropped from the save; only "later" remains.
			Assert.Equal(1, ProgressTimer.Instance.GetProgressCount());
			Assert.Equal("later", ProgressTimer.Instance.GetProgressKeyByIndex(0));
		}

		[Fact]
		public void ProgressTimerRepeatCountsIntervalsAcrossARestart()
		{
			ProgressTimer.Instance.SetRepeat("endless", 0, 60);
			ProgressTimer.Instance.SetRepeat("capped", 100, 60);
			// Saved keys are the field name followed by the timer key, as in
			// ProgressStartTimeendless.
			int start = UserData.Instance.GetInt("ProgressStartTimeendless");
			Shift("ProgressStartTimeendless", -150);
			Shift("ProgressStartTimecapped", -1000);
			// Both times move back 1000 seconds, so "capped" ended 900 seconds ago, 100 seconds
			// after its start.
			Shift("ProgressFinishTimecapped", -1000);

			Engine.Reset();
			var got = new Dictionary<string, int>();
			ProgressTimer.Instance.onFinished += (key, count) => got[key] = count;
			ProgressTimer.Instance.Initialize();
			ProgressTimer.Instance.ForceUpdate();
			// 150 s of 60 s intervals; the capped one counts only up to its finish time and is then gone.
			Assert.Equal(2, got["endless"]);
			// 100 seconds to its finish hold one 60-second interval.
			Assert.Equal(1, got["capped"]);
			Assert.Equal(1, ProgressTimer.Instance.GetProgressCount());
			// The 30 s left over count toward the next interval.
			Assert.Equal(start - 30, UserData.Instance.GetInt("ProgressStartTimeendless"));
		}

		[Fact]
		public void ProgressDataCountsFromSavedTimesAfterARestart()
		{
			Fresh<ProgressData>();
			var data = ProgressData.Instance;
			data.SetOnce("once", 100);
			data.SetOnce("now", 0);
			data.SetRepeat("endless", 0, 60);
			data.SetRepeat("capped", 100, 60);
			Assert.False(data.IsFinished("once"));
			Assert.True(data.IsFinished("now"));
			Assert.False(data.IsFinished("endless"));
			Assert.Equal(0, data.GetAddNum("once"));
			Shift("ProgressStartTimeendless", -125);
			Shift("ProgressStartTimecapped", -1000);
			Shift("ProgressFinishTimecapped", -1000);

			Fresh<ProgressData>();
			data = ProgressData.Instance;
			// 125 seconds hold two 60-second intervals, with 5 left.
			Assert.Equal(2, data.GetAddNum("endless"));
			Assert.Equal(1, data.GetAddNum("capped"));
			Assert.True(data.IsFinished("capped"));
			data.UpdateRepeat("endless");
			// UpdateRepeat takes the counted intervals, so none remain right after.
			Assert.Equal(0, data.GetAddNum("endless"));

			// A key known only from the saved data is cleared too.
			Fresh<ProgressData>();
			// The fresh instance has not loaded "once" into memory, yet ClearKey still removes it
			// from storage.
			ProgressData.Instance.ClearKey("once");
			Fresh<ProgressData>();
			Assert.False(ProgressData.Instance.HasKey("once"));
			Assert.True(ProgressData.Instance.HasKey("endless"));
		}

		[Fact]
		public void IntervalTimerDeadlineSurvivesARestart()
		{
			Fresh<IntervalTimer>();
			// The deadline is saved under the key itself, which the reload and the direct SetInt
			// below rely on.
			IntervalTimer.Instance.SetIntreval("wait", 100);
			long finish = IntervalTimer.Instance.GetFinishTime("wait");
			Assert.False(IntervalTimer.Instance.IsFinished("wait"));
			Assert.InRange(IntervalTimer.Instance.GetRestTime("wait"), 99, 100);
			// A key never set counts as finished.
			Assert.True(IntervalTimer.Instance.IsFinished("never set"));
			IntervalTimer.Instance.SetIntreval("now", 0);
			Assert.True(IntervalTimer.Instance.IsFinished("now"));

			Fresh<IntervalTimer>();
			Assert.Equal(finish, IntervalTimer.Instance.GetFinishTime("wait"));
			UserData.Instance.SetInt("wait", (int)Now - 5);
			Fresh<IntervalTimer>();
			Assert.True(IntervalTimer.Instance.IsFinished("wait"));
			// Rest time goes negative once past the deadline, 5 seconds here, or 6 if a second
			// ticks over.
			Assert.InRange(IntervalTimer.Instance.GetRestTime("wait"), -6, -5);
		}
	}
}
