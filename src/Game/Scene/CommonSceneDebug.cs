/*
 * Builds the shared debug menu with a label and buttons. The buttons close the window, clear saved
 * data from UserData and Heap before closing, and toggle the debug log window.
 */
using Client.Framework.DebugSystem;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Game.Scene
{
    public class CommonSceneDebug : DebugMenuBase
    {
        private uint _commonMenuSeq;

        protected override void SetupDebugMenu()
        {
            AddLabel("共通メニュー");
            AddButton("Close", () =>
            {
                SwitchDebugWindow(false);
            });
            AddButton("SaveClear", () =>
            {
                UserData.Instance.AllClear();
				Heap.Instance.AllClear();
                SwitchDebugWindow(false);
            });

            AddButton("DebugLog", () =>
            {
				// The toggle reads the current activeSelf, so each press flips the window.
				SceneSingleton<DebugLogWindow>.Instance.SetActive(!SceneSingleton<DebugLogWindow>.Instance.activeSelf);
            });
            AddLine();
        }

        private void _ToggleBGM()
        {
            Debug.Log("BGM On/OFF");
        }
    }
}
