/*
 * Idle state. On entry it plays the idle animation, with a callback that sets animationEnd, clears
 * the move flags and starts a 1–3 s idle timer. Each update, queued food takes priority: it
 * computes a stop point short of the food and moves to CatMove. Otherwise, when the timer or the
 * animation ends, it randomly picks idle, idle2 or a walk to a random point.
 */
using System;
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class CatIdle : BaseFSM {
        public override void OnStart(Base3DActor self) {
            CatActor actor = (CatActor)self;
            actor.animationEnd = false;
            actor.catView.SetAnimation(CatActor.AnimationKey.idle.ToString(),() => {
                actor.animationEnd = true;
                Debug.Log("AnimationEND!!!!");
            });

            actor.targetPosition = new Vector2(-1f, -1f);
            actor.fastMove = false;
            actor.sit = false;

            actor.UpdateHeight(actor.GetCurrentHeight());

            // The timer counts down in OnUpdate by frame time.
            actor.idleTime = AMath.FRand(1f, 3f);
        }

        public override void OnUpdate(Base3DActor self) {
            CatActor actor = (CatActor)self;
            actor.UpdateDispParam();

            actor.idleTime -= Time.deltaTime;

            if (actor.targetFoodList.Count > 0) {
                actor.targetFood = actor.targetFoodList[0];

                actor.fastMove = true;

                float stopDistance = AMath.Liner(actor.GetScale(), 500f, 1000f, 90f, 180f);

                // The horizontal direction from the cat to the food, normalized and scaled by
                // stopDistance in x and z.
                Vector3 diff = new Vector3(actor.targetFood.targetPosition.x - actor.cachedTransform.localPosition.x, 0f, actor.targetFood.targetPosition.z - actor.cachedTransform.localPosition.z);
                diff.Normalize();
                diff.Scale(new Vector3(stopDistance, 1f, stopDistance));                

                // The cat stops stopDistance short of the food on its own side. For example, a cat
                // at the origin, food at z 1000 and a stop distance of 135 give a target of z 865.
                actor.targetPosition = new Vector3(actor.targetFood.targetPosition.x - diff.x, 0f, actor.targetFood.targetPosition.z - diff.z);

                actor.ChangeState(CatActor.State.CatMove);
            }
            else if (actor.idleTime <= 0f || actor.animationEnd) {
                actor.animationEnd = false;
                // Each of the three entries is picked by an AMath.Rand index.
                string[] keysArr = new string[]{ "idle" ,"idle2", "walk" };

                int indx = AMath.Rand(0, keysArr.Length - 1);

                string key = keysArr[indx];
                if (key == "walk") {
                    actor.fastMove = false;

                    float x = AMath.FRand(-1500f, 1500f);

                    float halfWidth = AMath.Liner(x, -1500f, 1500f, 250f, 1000f);

                    float z = AMath.FRand(-halfWidth, halfWidth);

                    // The value named x becomes the Z coordinate and z becomes the X coordinate.
                    // FoodThrow builds its target the same way.
                    actor.targetPosition = new Vector3(z, 0f, x);

                    // 遠い場合はランダムで早足にさせる
                    Vector3 dir = actor.targetPosition - actor.GetPosition();
                    // Moves longer than 1000 units run about half the time, depending on
                    // AMath.Rand(0, 1000) < 500.
                    if (dir.magnitude > 1000f) {
                        actor.fastMove = AMath.Rand(0, 1000) < 500 ? true : false;
                    }

                    actor.ChangeState(CatActor.State.CatMove);
                }
                else {
                    actor.catView.SetAnimation(key);

                    actor.idleTime = AMath.FRand(1f, 3f);

                    // If the cat faces outside 140–220 degrees of yaw, it turns to a random yaw
                    // from 150 to 210 about the up axis.
                    if (actor.cachedTransform.localEulerAngles.y < 140f || 220f < actor.cachedTransform.localEulerAngles.y) {
                        actor.cachedTransform.localRotation = Quaternion.AngleAxis(AMath.Rand(150, 210), Vector3.up);
                    }
                }
            }
        }

        public override void OnDestroy(Base3DActor self) {
        }
    }
}
