/*
 * Base class for actor states. FSMManager keeps one shared instance per subclass, keyed by
 * stateName. It calls OnStart when an actor enters the state and OnDestroy when it leaves;
 * OnUpdate and OnDestroy do nothing by default. Because one instance serves every actor, per-actor
 * data lives on the actor.
 */
using UnityEngine;
using Client.Framework.Actor;
using Client.Framework.Core;

namespace Client.Game.Controller.State
{
    public class BaseFSM {
        protected bool logging = true;

        /// <summary>
        /// The runtime class name, for example "CatIdle", is the key FSMManager registers the state
        /// under.
        /// </summary>
        public string stateName { get { return GetType().Name; } }

        public virtual void OnStart(Base3DActor self) {}

        public virtual void OnUpdate(Base3DActor self) {}

        public virtual void OnDestroy(Base3DActor self) {}

        protected virtual void Log(string str)
        {
            if (logging)
            {
                Debug.Log(str);
            }
        }
    }
}
