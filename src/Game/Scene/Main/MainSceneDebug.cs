/*
 * Adds debug-menu controls that subtract time from the MainScene on the same object, scaling
 * seconds by GameConfig.HEIGHT_UNIT as DecTime expects.
 */
using UnityEngine;

namespace Client.Game.Scene.Main
{
  public class MainSceneDebug : CommonSceneDebug
  {
    protected override void SetupDebugMenu()
    {
      base.SetupDebugMenu();

      AddButton("-1:00", () => {
        var mainScene = GetComponent<MainScene>();
        mainScene.DecTime(60 * GameConfig.HEIGHT_UNIT);
      });
      AddButton("-10:00", () => {
        var mainScene = GetComponent<MainScene>();
        mainScene.DecTime(600 * GameConfig.HEIGHT_UNIT);
      });
      AddInputField("Dec(sec)", (input) => {
          // int.Parse throws on non-numeric or empty text, so the field accepts whole seconds
          // only.
          int sec = int.Parse(input);
          var mainScene = GetComponent<MainScene>();
          mainScene.DecTime(sec * GameConfig.HEIGHT_UNIT);
      });
    }
  }
}
