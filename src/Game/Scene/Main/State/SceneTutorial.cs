/*
 * Runs a scripted tutorial as a per-frame two-step loop over a list of pages. Step 0 shows the
 * optional arrow and an OK dialog for the current page; step 1 calls that page's check method
 * every frame until it sets completed. Then the index advances and the loop repeats, and after the
 * last page the scene switches to Idle and the Tutorial save key is set to 1. Parameter display
 * and object updates keep running throughout.
 */
using System.Collections.Generic;
using System;
using Client.Framework.Core;
using Client.Game.Actor;
using System.Linq;
using Client.Game.Common;
using Client.Framework.Dao;
using Client.Game.Dialog;

namespace Client.Game.Scene.Main.State
{
    public class SceneTutorial : Client.Framework.Scene.FSMState<MainScene>
    {
        class Tutorial {
            public string text;
            public string arrawImage;
            public float x;
            public float y;
            public Action onCompleteCheckFunction;
            public Tutorial(string text, string arrawImage, float x, float y, Action onCompleteCheckFunction) {
              this.text = text;
              this.arrawImage = arrawImage;
              this.x = x;
              this.y = y;
              this.onCompleteCheckFunction = onCompleteCheckFunction;
            }
        }
        /// <summary>
        /// Pages are added in OnStart; each check is one of the two methods below.
        /// </summary>
        List<Tutorial> tutorial = new List<Tutorial>();
        int step = 0;
        int index = 0;
        bool completed = false;

        public override void OnStart()
        {
            tutorial.Add(new Tutorial("ホタルの里が汚れています。掃除ボタンを押してゴミを0%にしましょう", "arrawUp", 0f, -200f, OnDustClear));
            tutorial.Add(new Tutorial("ゴミがなくなりました！きれいな状態を維持する事でホタルが少しずつ増えていきます", "arrawUp", 0f, -200f, OnDialogClosed));
            tutorial.Add(new Tutorial("3日に1度は掃除をしてきれいな状態を維持しましょう！", "arrawUp", 0f, -200f, OnDialogClosed));
            
            step = 0;
            index = 0;
        }

        public override void OnUpdate() {
            switch (step) {
                case 0:
                    // 内容表示
                    if (!string.IsNullOrEmpty(tutorial[index].arrawImage)) {
                      entity.ShowArraw(tutorial[index].arrawImage, tutorial[index].x, tutorial[index].y);
                    }

                    DialogController.Instance.ShowOkDialog("【チュートリアル】",  tutorial[index].text, null);
  
                    // Advancing at once means the dialog and arrow are requested a single time per
                    // page.
                    step++;
                    break;
                case 1:
                    // 完了
                    tutorial[index].onCompleteCheckFunction();
                    if (completed) {
                      // Reset before moving on so the next page's check starts from false.
                      completed = false;
                      index++;
                      if (index < tutorial.Count) {
                        step = 0;
                      } else {
                        entity.fsmController.ChangeState(MainScene.State.Idle.ToString());
                        UserData.Instance.SetInt(GameConfig.SaveKey.Tutorial.ToString(), 1, true);
                      }
                    }
                    break;
            }

            entity.UpdateParamDisp();
            ObjectManager.Instance.OnUpdate();
        }
        
        /// <summary>
        /// Used by pages that only need reading: they end once entity.okDialog reports it is no
        /// longer active.
        /// </summary>
        public void OnDialogClosed() {
            if (entity.okDialog.IsActive()) {
              return;
            }
            completed = true;
        }

        public void OnDustClear() {
            // Dust counts as cleared at 1% or less, so 1 completes the page and 2 does not.
            if (entity.paramRepository.GetDustPer() > 1) {
                return;
            }
            completed = true;
        }

        public override void OnDestroy()
        {
        }
    }
}
