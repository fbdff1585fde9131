/*
 * Drives MainScene through the GameTest harness, which saves values before Start, moves the clock
 * with Away, runs scripted "wait", "press" and "pause" steps and reads the screen as text, and
 * checks what the player sees. Each theory row changes one input from a passing case, so each
 * rule's limit sits between two rows.
 */
using System;
using System.Linq;
using Xunit;
using Client.Framework.Dao;
using Client.Game;
using Client.Game.Model;
using Client.Game.Service;

namespace Game.Tests
{
	/// <summary>The rules the player's actions rest on, through MainScene as the host runs it.</summary>
	public class GameRuleTests : GameTest
	{
		[Theory]
		[InlineData(0, 10, 61, 5.5f, true)]
		[InlineData(1, 10, 61, 5.5f, false)]
		[InlineData(0, 9, 61, 5.5f, false)]
		[InlineData(0, 10, 59, 5.5f, false)]
		[InlineData(0, 10, 61, 4.5f, false)]
		public void MovieButtonNeedsNoDustTenFirefliesAnHourAndFiveCleanSeconds(int dust, int count, int minutesSinceMovie, float clean, bool shown)
		{
			// The last movie time is saved as Unix seconds, so rows of 61 and 59 minutes fall on
			// either side of an hour.
			UserData.Instance.SetInt(GameConfig.SaveKey.MovieTime.ToString(), (int)Client.Framework.Core.Utility.GetUnixTime() - minutesSinceMovie * 60);
			Start();
			// Dust is stored in HUNGRY_UNIT steps, so the row value is the whole dust level the
			// scene reads back.
			Main.paramRepository.UpdateHungry(dust * GameConfig.HUNGRY_UNIT);
			// Count 10 spends sixty seconds away and count 9 none, so only the count-10 rows reach
			// ten.
			Away((count - 9) * 60);
			// Waits of 5.5 and 4.5 seconds fall on either side of the five clean seconds.
			Do("wait " + clean);
			Assert.Equal(shown, Screen.Contains("[MovieButton]"));
		}

		[Theory]
		[InlineData(38, 41, 7)]
		[InlineData(41, 45, 4)]
		[InlineData(59, 61, 8)]
		public void GrowthFiresOneFireworkEachAndTheTensOnCrossingAMultipleOfTen(int from, int to, int fireworks)
		{
			Start();
			LongFireworks();
			// Saved milestone state must be in place before Initialize, which reads it back.
			UserData.Instance.SetInt(StepAchievement.SaveKey.CurrentAchievementIndex.ToString(), 4);
			UserData.Instance.SetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), 2);
			StepAchievement.Instance.Initialize();
			// The extra 900 puts height just past the multiple, so the count starts at exactly
			// `from`.
			Main.paramRepository.UpdateHeight(from * GameConfig.BONE_UNIT + 900);
			Main.currentCount = from;
			Do("wait 0.1");
			// Each firefly takes 1800 seconds away, so 38 to 41 is 5400 seconds; only the 41 to 45
			// row crosses no multiple of ten and gets exactly one firework per firefly.
			Away((to - from) * 1800);
			Do("wait 8");
			Assert.Contains("Count: " + to + " 匹", Screen);
			Assert.Equal(fireworks, Pooled("Hanabi").Count);
			Assert.All(Pooled("Hanabi"), n => Assert.Matches("^Hanabi[012]", n));
		}

		[Fact]
		public void StartShowsEveryMilestonePassedWhileAwayInOrder()
		{
			Start();
			CharactorParamModel model = CharactorParamModel.Load(0);
			// Thirty-five fireflies saved while the scene ran, so the restart finds the 10, 20 and
			// 30 milestones all passed.
			model.height = 35 * GameConfig.BONE_UNIT;
			model.Save();
			Restart();
			Assert.Contains("Message: ホタルが10匹になりました！ / 新しい花火1を獲得しました！ / 次は20匹を目指しましょう！", Screen.Replace("\n", " / "));
			// Each OK press closes one message and opens the next milestone's.
			Do("press OkButton", "wait 0.1");
			Assert.Contains("Message: ホタルが20匹になりました！ / 新しいBGM / 「AM2:00」 / を選択できるようになりました！ / 次は30匹を目指しましょう！", Screen.Replace("\n", " / "));
			Do("press OkButton", "wait 0.1");
			Assert.Contains("新しい花火2を獲得しました！ / 次は50匹を目指しましょう！", Screen.Replace("\n", " / "));
			Do("press OkButton", "wait 0.1");
			Assert.DoesNotContain("Message:", Screen);
			Assert.Equal(2, SavedInt(GameConfig.SaveKey.AchievementHanabi));
			Assert.Equal(1, SavedInt(GameConfig.SaveKey.AchievementBGM));
			Do("press MenuButton");
			Assert.Contains("AchievementText: 達成率: 花火 3/13 BGM 2/12", Screen);
		}

		[Theory]
		[InlineData(87, 7894)]
		[InlineData(88, -1)]
		public void PauseSetsNoReminderWithinTwoPercentOfNinety(int dust, int seconds)
		{
			Start();
			NativeRecorder native = RecordNative();
			Main.paramRepository.UpdateHungry(dust * GameConfig.HUNGRY_UNIT);
			Do("pause");
			// The recorder sees one native call on pause, plus one more when a reminder is set;
			// dust 88 is within two percent of ninety and sets none.
			Assert.Equal(seconds > 0 ? 2 : 1, native.calls.Count);
			// The range allows for the seconds the test spends running.
			if (seconds > 0) Assert.InRange((native.when - DateTime.Now).TotalSeconds, seconds - 3, seconds + 1);
		}
	}
}
