/*
 * Reaction to being touched: it plays a random one of six animation keys, with "death" making up
 * four of the six entries. When the animation's callback sets motionEnd, OnUpdate returns the cat
 * to CatIdle.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class CatTouch : BaseFSM {
        public override void OnStart(Base3DActor self) {
            CatActor actor = (CatActor)self;

            var keyArr = new string[]{ "touch" ,"touch2","death","death","death","death"};

            var indx = AMath.Rand(0, keyArr.Length - 1);
            var key = keyArr[indx];

            // Reset before playing so a flag left over from an earlier touch cannot end this one
            // at once.
            actor.motionEnd = false;
            actor.catView.SetAnimation(key,() => {
                actor.motionEnd = true;
            });

            actor.UpdateHeight(actor.GetCurrentHeight());
        }

        public override void OnUpdate(Base3DActor self) {
            CatActor actor = (CatActor)self;
            actor.UpdateDispParam();

            if (actor.motionEnd) {
				actor.ChangeState(CatActor.State.CatIdle);
            }
        }

        public override void OnDestroy(Base3DActor self) {
        }
    }
}
