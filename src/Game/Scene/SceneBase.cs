/*
 * Base for scenes that run shared startup. Start hands a callback to Boot.Instance.Initialize,
 * which performs first-launch setup, then initializes ads, DOTween and the saved sound volume in
 * that order.
 */
using Client.Framework.Ad;
using Client.Framework.Core;
using Client.Framework.Sounds;
using Client.Framework.Dao;
using DG.Tweening;
using UnityEngine;

namespace Client.Game.Scene
{
  public abstract class SceneBase : SystemBehaviour
  {
    protected void Start()
    {
      Boot.Instance.Initialize(() => 
      {
        BootFirstInitalize();
        BootInitalize();
        DOTween.Init();
        InitalizeUserData();
      });
    }

    private void BootFirstInitalize()
    {
      // The launch counter is read, incremented and saved on every start. On a fresh install 0
      // becomes 1 and the reset below runs, while any later launch returns here.
      int launchCount = UserData.Instance.GetInt(GameConfig.SaveKey.StartUp.ToString(), 0) + 1;
      UserData.Instance.SetInt(GameConfig.SaveKey.StartUp.ToString(), launchCount, true);
      if (launchCount > 1) {
        return;
      }
      SoundManager.Instance.volume.Reset();
      UserData.Instance.SetInt(Client.Game.Service.StepAchievement.SaveKey.CurrentAchievementIndex.ToString(), 0, true);
      UserData.Instance.SetInt(GameConfig.SaveKey.AchievementBGM.ToString(), 0, true);
      UserData.Instance.SetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), 0, true);
    }

    private void BootInitalize()
    {
      AdMob.Instance.Initialize();
      AdVideoController.Instance.Initialize();
    }

    private void InitalizeUserData()
    {
      SoundManager.Instance.volume.Initialize();
    }

    protected void Update()
    {
    }
  }
}
