/*
 * Scene-wide registry of 3D actors grouped by ActorType in an ActorPool, plus tap handling and
 * choosing a cat to feed. OnUpdate updates the pool and then raycasts the current touch to pass it
 * to the touched CatActor. Lookups return null when no actor of the type has been added. DispName
 * and DispParam switch two labels on every cat so that turning one on hides the other.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client.Framework.Actor;
using Client.Framework.Core;
using Client.Framework.InputDevice;

namespace Client.Game.Actor {
    public class ObjectManager : SceneSingleton<ObjectManager>
    {
        public enum ActorType
        {
            Chara,
            Food,
        }

        /// <summary>
        /// Groups are keyed by the ActorType name string, for example "Chara" or "Food".
        /// </summary>
        ActorPool actorPool = new ActorPool();

        /// <summary>
        /// GetMostHungryActor uses this to avoid choosing the same actor again.
        /// </summary>
        public Base3DActor resentEatActor;

        public ObjectManager()
        {
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// アクターを追加
        /// </summary>
        public void AddActor(Base3DActor actor, ActorType type)
        {
            actorPool.AddActor(actor, type.ToString());
        }

        // 更新
        public void OnUpdate()
        {
            actorPool.OnUpdate();
            // The pool updates before the touch is handled within the same call.
            touchActor();
        }

        void touchActor()
        {
            if (GameSingleton<InputManager>.Instance.touchCount > 0)
            {
                Ray ray = Camera.main.ScreenPointToRay(GameSingleton<InputManager>.Instance.GetTouchPosition());
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit))
                {
                    var target = hit.collider.gameObject;
                    if (null == target) return ;

                    // The CatActor is looked up on the parent of the hit collider's object, so a
                    // cat's collider sits on a child of the cat.
                    var actor = target.transform.parent.GetComponent<CatActor>();
                    if (null == actor) return ;

                    actor.OnTouchObject();
                }
            }
        }

        /// <summary>
        /// アクター一覧を取得
        /// </summary>
        public List<Base3DActor> GetActorList(ActorType type)
        {
            // Returns null when no actor of that type was ever added.
            if (actorPool.objectDict.ContainsKey(type.ToString()) == false) return null;
            return actorPool.objectDict[type.ToString()];
        }

        /// <summary>
        /// アクターIDで取得
        /// </summary>
        public Base3DActor GetActorByIndex(int index)
        {
            if (actorPool.objectDict.ContainsKey(ActorType.Chara.ToString()) == false) return null;
            // The index is into the Chara list, and List throws for an index out of range.
            return actorPool.objectDict[ActorType.Chara.ToString()][index];
        }

        /// <summary>
        /// アクターモデルIDで取得
        /// </summary>
        public Base3DActor GetActorByModelId(int id)
        {
            if (actorPool.objectDict.ContainsKey(ActorType.Chara.ToString()) == false) return null;
            // Returns the first Chara whose model id matches, or null if none does.
            return actorPool.objectDict[ActorType.Chara.ToString()].FirstOrDefault(actor => actor.model.id == id);
        }

        public Base3DActor GetMostHungryActor()
        {
            List<Base3DActor> characters = GetActorList(ActorType.Chara);
            if (characters == null || characters.Count == 0) return null;
            // With one cat it is always chosen, even if it was the last to eat.
            if (characters.Count == 1) return characters[0];

            if (characters.Count == 2)
            {
                // With two cats, it returns whichever one is not resentEatActor; if neither is, it
                // returns the first.
                return characters[characters[0] == resentEatActor ? 1 : 0];
            }

            // Sorts ascending by hungry and takes the smallest positive value. That actor is
            // returned only if it is not resentEatActor and its value is at least 99 ×
            // HUNGRY_UNIT.
            Base3DActor leastHungerActor = characters.OrderBy(actor => actor.model.hungry).FirstOrDefault(actor => actor.model.hungry > 0);
            if ((leastHungerActor != null) && (leastHungerActor != resentEatActor) && (leastHungerActor.model.hungry >= 99 * GameConfig.HUNGRY_UNIT))
            {
                return leastHungerActor;
            }

            // Otherwise it picks a random index, which can still land on resentEatActor.
            return characters[AMath.Rand(0, characters.Count - 1)];

        }

        public void DispName(bool toggle)
        {
            // Indexes the Chara group directly and casts each actor to CatActor, so it needs at
            // least one cat added and only cats in that group.
            List<Base3DActor> actorList = actorPool.objectDict[ActorType.Chara.ToString()];
            actorList.ForEach(actor => {
                CatActor cat = (CatActor)actor;
                cat.DispNameParam(toggle);
                // Showing names hides the hunger display; hiding names leaves the hunger display
                // as it is.
                if (toggle) {
                    cat.DispHungryParam(!toggle);
                }
            });
        }

        public void DispParam(bool toggle)
        {
            // Mirrors DispName: showing hunger hides names, and hiding hunger leaves names as they
            // are.
            List<Base3DActor> actorList = actorPool.objectDict[ActorType.Chara.ToString()];
            actorList.ForEach(actor => {
                CatActor cat = (CatActor)actor;
                cat.DispHungryParam(toggle);
                if (toggle) {
                    cat.DispNameParam(!toggle);
                }
            });
        }
    }
}
