/*
 * Tracks a linear achievement ladder: StepAchievement holds a fixed list of count thresholds and a
 * persisted index to the next one. Callers check a count with IsAchieved and, on success, call
 * Increment. Increment saves the reward index under the BGM or Hanabi key, then advances and saves
 * the ladder index. Initialize restores that index from UserData; until it runs the index is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Game.Actor;
using Client.Game.Scene.Main;

namespace Client.Game.Service
{
  /// <summary>
  /// One rung of the ladder: the count needed, which reward kind it unlocks, and that reward's
  /// ordinal within its kind.
  /// </summary>
  public class AchievementList {
    public enum AchievementType {
      Hanabi = 0,
      BGM,
    }

    public AchievementList(int count, AchievementType type, int index) {
      this.count = count;
      this.type = type;
      this.index = index;
    }

    public int count;
    public AchievementType type;
    public int index;
  }

  public class StepAchievement : Client.Framework.Core.Singleton<StepAchievement> {
    public enum SaveKey
    {
      CurrentAchievementIndex = 0, 
    }

    private int currentAchievementIndex = 0;

    private List<AchievementList> achievementList = null;


    public StepAchievement() {
      var list = new List<AchievementList>();
      // Thresholds ascend and alternate between Hanabi and BGM, giving 23 rungs: Hanabi 1 to 12
      // and BGM 1 to 11.
      list.Add(new AchievementList(10, AchievementList.AchievementType.Hanabi, 1));
      list.Add(new AchievementList(20, AchievementList.AchievementType.BGM, 1));
      list.Add(new AchievementList(30, AchievementList.AchievementType.Hanabi, 2));
      list.Add(new AchievementList(50, AchievementList.AchievementType.BGM, 2));
      list.Add(new AchievementList(70, AchievementList.AchievementType.Hanabi, 3));
      list.Add(new AchievementList(90, AchievementList.AchievementType.BGM, 3));
      list.Add(new AchievementList(120, AchievementList.AchievementType.Hanabi, 4));
      list.Add(new AchievementList(150, AchievementList.AchievementType.BGM, 4));
      list.Add(new AchievementList(180, AchievementList.AchievementType.Hanabi, 5));
      list.Add(new AchievementList(220, AchievementList.AchievementType.BGM, 5));
      list.Add(new AchievementList(260, AchievementList.AchievementType.Hanabi, 6));
      list.Add(new AchievementList(300, AchievementList.AchievementType.BGM, 6));
      list.Add(new AchievementList(350, AchievementList.AchievementType.Hanabi, 7));
      list.Add(new AchievementList(400, AchievementList.AchievementType.BGM, 7));
      list.Add(new AchievementList(450, AchievementList.AchievementType.Hanabi, 8));
      list.Add(new AchievementList(500, AchievementList.AchievementType.BGM, 8));
      list.Add(new AchievementList(550, AchievementList.AchievementType.Hanabi, 9));
      list.Add(new AchievementList(600, AchievementList.AchievementType.BGM, 9));
      list.Add(new AchievementList(650, AchievementList.AchievementType.Hanabi, 10));
      list.Add(new AchievementList(700, AchievementList.AchievementType.BGM, 10));
      list.Add(new AchievementList(750, AchievementList.AchievementType.Hanabi, 11));
      list.Add(new AchievementList(800, AchievementList.AchievementType.BGM, 11));
      list.Add(new AchievementList(900, AchievementList.AchievementType.Hanabi, 12));
      achievementList = list;
    }

    public void Initialize() {
      // initialize when application boot.
      currentAchievementIndex = UserData.Instance.GetInt(SaveKey.CurrentAchievementIndex.ToString(), 0);
      Debug.Log("CurrentAchivement:" + currentAchievementIndex);
    }

    public AchievementList GetCurrentAchievement()
    {
      // achievedAchivement list count orver:return MostHighArray.
      if (achievementList.Count <= currentAchievementIndex) {
        return achievementList[achievementList.Count-1];
      }
      return achievementList[currentAchievementIndex];
    }

    public bool IsAchieved(int count) {
      // achievedAchivement list count orver:return false.
      if (achievementList.Count <= currentAchievementIndex) {
        return false;
      }
      var need = GetCurrentAchievement().count;
      // For example, at index 0 the need is 10, so a count of 10 or more returns true and 9
      // returns false.
      return (need <= count);
    }

    public void Increment()
    {
      // get achievedAwardIndex.
      var achive = GetCurrentAchievement();
      // The saved value is the rung's index, not a count, which MenuDialog shows plus one;
      // reaching the 20 rung saves BGM 1.
      if (achive.type == AchievementList.AchievementType.BGM) {
        UserData.Instance.SetInt(GameConfig.SaveKey.AchievementBGM.ToString(), achive.index, true);
      } else {
        UserData.Instance.SetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), achive.index, true);
      }

      // Called past the end, the clamped last rung is saved again and the index still grows.
      currentAchievementIndex ++;
      UserData.Instance.SetInt(StepAchievement.SaveKey.CurrentAchievementIndex.ToString(), currentAchievementIndex, true);
      Debug.Log("CurrentAchievement index:" + currentAchievementIndex + " / count:" + achive.count );
    }
  }
}
