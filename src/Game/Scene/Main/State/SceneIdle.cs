/*
 * Normal play state of the main scene: on entry it reloads the cat count from the parameter
 * repository and shows it, then each frame refreshes the parameter display and updates the object
 * manager.
 */
using Client.Framework.Core;
using Client.Framework.Scene;
using Client.Game.Actor;
using DG.Tweening;
using UnityEngine;

namespace Client.Game.Scene.Main.State
{
    public class SceneIdle : FSMState<MainScene>
    {
        public override void OnStart()
        {
            entity.currentCount = entity.paramRepository.GetCurrentCount();
            entity.footerView.UpdateCountEffect(entity.currentCount, 0, 0);
        }

        public override void OnUpdate()
        {
            entity.UpdateParamDisp();
            ObjectManager.Instance.OnUpdate();
        }

        public override void OnDestroy()
        {
        }
    }
}
