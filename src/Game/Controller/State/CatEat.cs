/*
 * Eating state: it plays the eat animation, turns the cat toward its target food for 1.5 seconds
 * of frame time, then marks the food eaten, removes it from the queue and moves to CatEatEnd.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class CatEat : BaseFSM {
        public override void OnStart(Base3DActor self) {
            CatActor actor = (CatActor)self;
            actor.catView.SetAnimation(CatActor.AnimationKey.eat.ToString());

            // idleTime is reused here as the eating countdown.
            actor.idleTime = 1.5f;
        }

        public override void OnUpdate(Base3DActor self) {
            CatActor actor = (CatActor)self;
            actor.UpdateDispParam();

            // ターゲットの方向に向ける
            actor.cachedTransform.localRotation = Quaternion.LookRotation(actor.targetFood.cachedTransform.position - actor.cachedTransform.position);            

            actor.idleTime -= Time.deltaTime;
            // For example, at 60 fps this takes about 90 frames.
            if (actor.idleTime <= 0f) {
                Debug.Log("Animation End");

                actor.targetFood.Eated();

                actor.targetFood = null;
                // CatIdle takes targetFoodList[0] as its target, so that entry is the one removed.
                actor.targetFoodList.RemoveAt(0);

                actor.ChangeState(CatActor.State.CatEatEnd);
            }
        }

        public override void OnDestroy(Base3DActor self) {
        }
    }
}
