/*
 * A main-scene state whose start, update and destroy hooks are all empty, so no scene logic runs
 * while it is active.
 */
using Client.Framework.Core;
using Client.Framework.Scene;
using Client.Game.Dialog;
using Client.Game.Service;
using DG.Tweening;
using UnityEngine;

namespace Client.Game.Scene.Main.State
{
    public class SceneGameOver : FSMState<MainScene>
    {
        public override void OnStart()
        {
        }

        public override void OnUpdate()
        {
        }

        public override void OnDestroy()
        {
        }
    }
}
