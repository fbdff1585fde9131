/*
 * Waits about one second of frame time after Start, then asks the SceneManager to load nextScene,
 * which is MainScene by default.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Scene;
using Client.Game.Model;

namespace Client.Game.Scene
{
    public class BootScene : SceneBase
    {
        [SerializeField]
        private string nextScene = "MainScene";

        private float interval;

        protected new void Start()
        {
            Logger.Log("BootScene");
            base.Start();
            interval = 1.0f;
        }

        private void Update()
        {
            interval -= Time.deltaTime;
            if (interval > 0f) return;

            // Pushing the timer to 100 seconds keeps Update from requesting the load again on the
            // following frames.
            interval = 100f;

            GameSingleton<SceneManager>.Instance.Load(nextScene);
        }
    }
}
