/*
 * Debug menu for the game scene that adds, after the base menu entries, a label and a "Win" button
 * that only closes the debug window.
 */
using UnityEngine;
using Client.Framework.DebugSystem;

namespace Client.Game.DebugMenu
{
    /// <summary>
    /// ゲームシーンデバッグメニュー
    /// </summary>
    public class GameSceneDebugMenu : DebugMenuBase
    {
        /// <summary>
        /// 各デバッグメニューの設定
        /// </summary>
        protected override void SetupDebugMenu()
        {
            // The base menu entries are added first, so these items follow them.
            base.SetupDebugMenu();

            AddLabel("バトルメニュー");
            AddButton("Win", () =>
            {
                SwitchDebugWindow(false);
            });
        }
    }
}
