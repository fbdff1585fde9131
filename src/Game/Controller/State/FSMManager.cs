/*
 * Holds one shared instance of each state, keyed by class name, and moves actors between them.
 * Initialize registers the nine states. ChangeState calls the old state's OnDestroy, swaps the
 * actor's state, then calls the new OnStart. Because OnStart can itself call ChangeState, as
 * CatInit and CatEatEnd do, transitions can nest.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Framework.Actor;
using Client.Framework.Core;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class FSMManager : SceneSingleton<FSMManager> 
    {
        private Dictionary<string, BaseFSM> fsmList = new Dictionary<string, BaseFSM>();

        private bool logging = false;

        public FSMManager()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // Each state is created once and shared by every actor.
            BaseFSM[] states = { new CatInit(), new CatIdle(), new CatMove(), new CatEat(), new CatEatEnd(), new CatTouch(), new FoodThrow(), new FoodIdle(), new FoodFill() };
            foreach (BaseFSM fsm in states) {
                AddState(fsm.stateName, fsm);
            }
        }

        public void AddState<T>(string key, T fsm) where T : BaseFSM {
            // Assigning through the indexer lets a later AddState with the same key replace the
            // earlier one.
            fsmList[key] = fsm;
        }

        public bool IsState(string key) {
            if (key == string.Empty) return false;
            return fsmList.ContainsKey(key);
        }

        public BaseFSM GetState(string key) {
            // An unregistered key makes the dictionary throw.
            return this.fsmList[ key ];
        }

        public void ChangeState(Base3DActor actor, string key) {
            // 終了
            if( actor.state != null) {
				_debugPrintf(actor, "OnDestroy");
                // An actor entering its first state has no state yet, so nothing is torn down.
                actor.state.OnDestroy(actor);
            }

            // ステート更新
            actor.state = GetState(key);

            // 開始
			_debugPrintf(actor, "OnStart");
            // The state is assigned before OnStart, so a ChangeState called from OnStart destroys
            // this state and replaces it.
            actor.state.OnStart(actor);
        }

        private void _debugPrintf (Base3DActor actor,string func)
        {
            // Logs only in debug builds with logging on, and logging is false here.
            if (Debug.isDebugBuild == false || logging == false) 
                return;
            
            // Called before the swap for OnDestroy and after it for OnStart, so it names the state
            // being left and then the one entered.
            Debug.Log(string.Format("[{0}] {1}.{2}", actor.uniqId,actor.state.stateName,func));
        }
    }
}
