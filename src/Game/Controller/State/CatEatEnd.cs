/*
 * One-step state: on entry it increments the saved "total_eat_count", adds ADD_HUNGRY_GAUGE_BY_EAT
 * to the cat's current hungry value, and switches straight to CatIdle.
 */
using UnityEngine;
using Client.Framework.Dao;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class CatEatEnd : BaseFSM {
        public override void OnStart(Base3DActor self) {
            CatActor actor = (CatActor)self;

            int totalEatCount = UserData.Instance.GetInt("total_eat_count", 0) + 1;
            UserData.Instance.SetInt("total_eat_count", totalEatCount, false);

            var curHungry = actor.GetCurrentHungry();
            actor.UpdateHungry(curHungry + GameConfig.ADD_HUNGRY_GAUGE_BY_EAT);

            // ChangeState runs CatIdle's OnStart before this method returns.
            actor.ChangeState(CatActor.State.CatIdle);
        }

        public override void OnDestroy(Base3DActor self) {
        }
    }
}
