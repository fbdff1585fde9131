/*
 * Resting food state: each update checks eated, and once it is positive, resets it to 0 and hides
 * the food object.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class FoodIdle : BaseFSM {
        public override void OnStart(Base3DActor self) {
            FoodActor actor = (FoodActor)self;
        }

        public override void OnUpdate(Base3DActor self) {
            FoodActor actor = (FoodActor)self;

            if (actor.eated > 0) {
                actor.eated = 0;
                // Deactivated rather than destroyed, so the object stays in place.
                actor.cachedGameObject.SetActive(false);
            }
        }
    }
}
