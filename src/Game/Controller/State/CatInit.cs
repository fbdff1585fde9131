/*
 * Entry state: it sizes the model, refreshes the displayed parameters and immediately switches the
 * actor to CatIdle through FSMManager.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class CatInit : BaseFSM {
        public override void OnStart(Base3DActor self) {
            CatActor actor = (CatActor)self;
            Log("CharaInitFSM");

            actor.UpdateModelSize();
            actor.UpdateDispParam();

            FSMManager.Instance.ChangeState(actor, CatActor.State.CatIdle.ToString());
        }

        public override void OnUpdate(Base3DActor self) {
            CatActor actor = (CatActor)self;
        }
    }
}
