/*
 * Checks that saved data outlives Engine.Reset, which drops memory and reloads from disk:
 * UserData's encrypted prefs file, the pet and growth models, the id list and item counts. It then
 * tests ParamRepository's math, which adds growth and hunger by the seconds since the saved time,
 * clamps them and saves them. Last come ParamService's bone cut and StepAchievement's milestone
 * order.
 */
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Game;
using Client.Game.Model;
using Client.Game.Service;

namespace Game.Tests
{
	public class SaveDataTests : EngineTest
	{
		[Fact]
		public void UserDataSurvivesAReloadAndIsStoredEncrypted()
		{
			UserData.Instance.SetInt("coins", 42, false);
			UserData.Instance.SetFloat("volume", 0.75f, false);
			UserData.Instance.SetString("name", "ホタル", false);
			// Save writes all three values before the reload.
			UserData.Instance.Save();
			Engine.Reset();
			Assert.Equal(42, UserData.Instance.GetInt("coins"));
			Assert.Equal(0.75f, UserData.Instance.GetFloat("volume"));
			Assert.Equal("ホタル", UserData.Instance.GetString("name"));
			// A missing key returns the default passed in.
			Assert.Equal(7, UserData.Instance.GetInt("missing", 7));

			JsonData raw = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.json")));
			// The file has exactly one entry per saved value, and neither keys nor values appear
			// in plain text.
			Assert.Equal(3, raw.Count);
			foreach (string key in raw.Keys) {
				Assert.DoesNotContain(key, new[] { "coins", "volume", "name" });
				Assert.DoesNotContain(raw[key].ToString(), new[] { "42", "0.75", "ホタル" });
			}
		}

		[Fact]
		public void ModelsSaveAndLoadBack()
		{
			// Initalize returns true when it has just created the first pet.
			Assert.True(ParamService.Instance.Initalize(2, "ミケ"));
			new CharactorParamModel(1, "タマ", 11, 22, 33, 44).Save();
			new GrowthTimeModel(1, 12345).Save();
			var ids = IdListModel.Load();
			ids.AddId(5);
			ids.AddId(1);
			// After deleting Initalize's pet, the reload below must return the ids as { 1, 5 },
			// though 5 was added first.
			ids.DeleteId(0);
			TimerTests.Fresh<ItemStateModel>();
			ItemStateModel.Instance.Set(ItemStateType.Money, 0, 500);
			ItemStateModel.Instance.Add(ItemStateType.Trap, 15, 3);
			// Add sums into the stored count, 3 + 4 = 7.
			ItemStateModel.Instance.Add(ItemStateType.Trap, 15, 4);

			// Item state is a plain singleton, so Fresh must drop its cached instance for the
			// reload to read from storage.
			Engine.Reset();
			TimerTests.Fresh<ItemStateModel>();
			Assert.Equal(new[] { 1, 5 }, IdListModel.Load().idList);
			CharactorParamModel cat = CharactorParamModel.Load(1);
			Assert.Equal(new object[] { "タマ", 11, 22, 33, 44 }, new object[] { cat.name, cat.hungry, cat.height, cat.bone, cat.stress });
			Assert.Equal(12345, GrowthTimeModel.Load(1).lastUpdateTime);
			// An id with no saved model loads as null, not a blank model.
			Assert.Null(CharactorParamModel.Load(7));
			Assert.Null(GrowthTimeModel.Load(7));
			Assert.Equal(500, ItemStateModel.Instance.Get(ItemStateType.Money, 0));
			Assert.Equal(7, ItemStateModel.Instance.Get(ItemStateType.Trap, 15));
			// Pets exist now, so nothing is created; id 5 has no saved model and is skipped.
			Assert.False(ParamService.Instance.Initalize(2, "ミケ"));
			Assert.Equal(new[] { "タマ" }, ParamService.Instance.LoadModel().Select(r => r.model.name).ToArray());
		}

		static ParamRepository Repository(int height, int hungry, int secondsAgo)
		{
			// Builds a repository whose growth clock was last updated `secondsAgo` seconds before
			// now.
			return new ParamRepository { model = new CharactorParamModel(0, "x", hungry, height), timeModel = new GrowthTimeModel(0, (int)Utility.GetUnixTime() - secondsAgo) };
		}

		[Theory]
		[InlineData(0, 0, 36000, 136800)]
		[InlineData(35999995, 9900000, 36000000, 10000000)]
		[InlineData(0, -1000000, 36000, 0)]
		public void ParamRepositoryAddsElapsedTimeWithinBounds(int height, int hungry, int expectedHeight, int expectedHungry)
		{
			ParamRepository repository = Repository(height, hungry, 3600);
			// One second may tick over while the test runs.
			Assert.InRange(repository.GetCurrentHeight(), expectedHeight, System.Math.Min(expectedHeight + 10, GameConfig.MAX_HEIGHT));
			Assert.InRange(repository.GetCurrentHungry(), expectedHungry, System.Math.Min(expectedHungry + 38, GameConfig.HUNGRY_MAX_GAUGE));
			// Count and dust are whole units of the current values, rounded down.
			Assert.Equal(repository.GetCurrentHeight() / GameConfig.BONE_UNIT, repository.GetCurrentCount());
			Assert.Equal(repository.GetCurrentHungry() / GameConfig.HUNGRY_UNIT, repository.GetDustPer());
		}

		[Fact]
		public void ParamRepositoryUpdatesKeepElapsedGrowthAndClamp()
		{
			ParamRepository repository = Repository(0, 0, 3600);
			// Any update folds the elapsed growth into the model and saves the model and the time
			// together, which the checks below compare with storage.
			repository.UpdateStress(5);
			Assert.InRange(repository.model.height, 36000, 36010);
			Assert.InRange(repository.model.hungry, 136800, 136838);
			Assert.Equal(repository.model.height, CharactorParamModel.Load(0).height);
			Assert.Equal(repository.timeModel.lastUpdateTime, GrowthTimeModel.Load(0).lastUpdateTime);
			repository.UpdateStress(int.MaxValue);
			// UpdateHungry sets a value and does not add one, so -5 is clamped up to 0, as the
			// stress and height overflows are clamped down to their tops.
			repository.UpdateHungry(-5);
			repository.UpdateHeight(int.MaxValue);
			CharactorParamModel saved = CharactorParamModel.Load(0);
			Assert.Equal(new[] { 100 * GameConfig.HUNGRY_UNIT, 0, GameConfig.MAX_HEIGHT }, new[] { saved.stress, saved.hungry, saved.height });
		}

		[Theory]
		[InlineData(50, true, -10)]
		[InlineData(300, true, -40)]
		[InlineData(11, true, -1)]
		[InlineData(50, false, 0)]
		public void ParamServiceCutsBonesWhenHungerFillsUp(int bones, bool fillsUp, int expectedChange)
		{
			// Stored hunger just below the top; ten seconds more fill it unless it was already full.
			int hungry = GameConfig.HUNGRY_MAX_GAUGE - (fillsUp ? 1 : 0);
			ParamRepository repository = Repository(bones * GameConfig.BONE_UNIT, hungry, 10);
			Assert.Equal(expectedChange, ParamService.Instance.UpdateHungry(repository));
			Assert.Equal(bones + expectedChange, repository.GetCurrentCount());
			// A filled gauge is stored as 100 after the cut; an already full one is left as it
			// was.
			Assert.Equal(fillsUp ? 100 : hungry, repository.model.hungry);
		}

		[Fact]
		public void StepAchievementUnlocksMilestonesInOrderAndResumes()
		{
			StepAchievement.Instance.Initialize();
			int last = 0;
			// A new MainScene gives the BGM list length that milestone indexes must stay within.
			int bgmCount = new Client.Game.Scene.Main.MainScene().achivementBGMList.Count;
			for (int i = 0; i < 23; i++) {
				AchievementList step = StepAchievement.Instance.GetCurrentAchievement();
				Assert.True(last < step.count);
				// MainScene shows and plays the unlocked index from its lists.
				Assert.True(step.index < (step.type == AchievementList.AchievementType.BGM ? bgmCount : Host.Scenes.HanabiCount));
				Assert.False(StepAchievement.Instance.IsAchieved(step.count - 1));
				Assert.True(StepAchievement.Instance.IsAchieved(step.count));
				StepAchievement.Instance.Increment();
				var key = step.type == AchievementList.AchievementType.BGM ? GameConfig.SaveKey.AchievementBGM : GameConfig.SaveKey.AchievementHanabi;
				// Milestones alternate firework and BGM, so each key's saved count rises on every
				// second step: steps 0 and 1 save 1, steps 2 and 3 save 2.
				Assert.Equal(i / 2 + 1, UserData.Instance.GetInt(key.ToString()));
				last = step.count;
				if (i == 2) {
					Engine.Reset();
					StepAchievement.Instance.Initialize();
					// Step 2 is the 30 milestone, so after a reload the current one must be 50,
					// not back at 10.
					Assert.Equal(50, StepAchievement.Instance.GetCurrentAchievement().count);
				}
			}
			Assert.False(StepAchievement.Instance.IsAchieved(int.MaxValue));
			// Past the last milestone the current one stays at 900 and no count, however large,
			// achieves it again.
			Assert.Equal(900, StepAchievement.Instance.GetCurrentAchievement().count);
		}
	}
}
