/*
 * Food state whose entry only casts the actor to FoodActor, which throws for any other actor.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class FoodFill : BaseFSM {
        public override void OnStart(Base3DActor self) {
            FoodActor actor = (FoodActor)self;
        }
    }
}
