/*
 * Throw state for food. On entry it clears eated, gives the food a random tilt, picks a random
 * landing point and tweens there over 1 s with OutQuint easing. When the tween completes, it calls
 * OnThrowFinish and switches to FoodIdle.
 */
using UnityEngine;
using DG.Tweening;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class FoodThrow : BaseFSM {
        public override void OnStart(Base3DActor self) {
            FoodActor actor = (FoodActor)self;

            actor.eated = 0;

            actor.cachedTransform.localRotation = Quaternion.Euler(new Vector3(AMath.FRand(-90f, 40f), 0f, AMath.FRand(-60f,0f)));

            // This value becomes the Z coordinate, ranging from -1500 to -900. The width bound for
            // the X coordinate comes from AMath.Liner with limits 200 and 1000.
            float x = AMath.FRand(-1500f, -900f);

            float halfWidth = AMath.Liner(x, -1500f, 1500f, 200f, 1000f);

            float z = AMath.FRand(-halfWidth, halfWidth);

            actor.targetPosition = new Vector3(z, 0f, x);

            actor.cachedTransform.DOLocalMove(actor.targetPosition, /* duration */ 1.0f)
                .SetEase(Ease.OutQuint)
                .OnComplete(() => {
                        actor.OnThrowFinish();
                        actor.ChangeState(FoodActor.State.FoodIdle);
                    }
                );

        }
    }
}
