/*
 * First state of the main scene: it queues audio clips for every achievement BGM and the three
 * sound effects, plus the tap-effect prefab, then waits on ResourcesLoaded. The callback registers
 * those sounds with SoundManager, starts the saved BGM, fades in and moves to Tutorial or Idle.
 */
using System.Linq;
using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Framework.Scene;
using Client.Framework.Sounds;
using Client.Game.Actor;
using DG.Tweening;
using UnityEngine;
using Client.Framework.Dao;

namespace Client.Game.Scene.Main.State
{
  public class SceneInit : FSMState<MainScene>
  {
    public override void OnStart()
    {
      // Resourcesロード

        // BGM
      var bgmPathList = entity.achivementBGMList.Select(achivement => 
        SoundManager.Instance.GetBGMPath(achivement.file)
        ).ToArray();

      // These bare names are turned into paths only for loading; LoadSE later receives the bare
      // names.
      var sePathList = new[]{
          "click",
          "hanabi0",
          "hanabi1",
      };

      ResourceManager.Instance.LoadAudioClips(bgmPathList);
      ResourceManager.Instance.LoadAudioClips(sePathList.Select((se) => SoundManager.Instance.GetSEPath(se)).ToArray());

      ResourceManager.Instance.Loads<GameObject>(new string[]{
        "Prefabs/Objects/TapEffect",
      });

      ResourceManager.Instance.ResourcesLoaded(() => {
        // load after AssetResource first loaded..
        SoundManager.Instance.LoadBGM(entity.achivementBGMList.Select((achivement) => achivement.file).ToArray());
        entity.PlayBGM(UserData.Instance.GetInt(GameConfig.SaveKey.MenuSelectedBGM.ToString(), 0));

        SoundManager.Instance.LoadSE(sePathList);
        
        // The Tutorial key stays 0 until SceneTutorial finishes and writes 1, so a player who
        // quits mid-tutorial sees it again.
        bool isTutorial = (UserData.Instance.GetInt(GameConfig.SaveKey.Tutorial.ToString(), 0) == 0);
        var nextState = isTutorial ? MainScene.State.Tutorial : MainScene.State.Idle;
        
        SceneManager.Instance.FadeIn();

        Logger.Log("nextScene:" + nextState);

        entity.fsmController.ChangeState(nextState.ToString());
      });
    }

    public override void OnUpdate()
    {

    }

    public override void OnDestroy()
    {

    }
  }
}
