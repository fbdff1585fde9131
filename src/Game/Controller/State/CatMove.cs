/*
 * Moving state: the cat faces targetPosition, picks walk or run, and tweens its local position
 * there linearly with DOTween. When the tween completes, it goes to CatEat if a target food is set
 * and to CatIdle otherwise.
 */
using UnityEngine;
using DG.Tweening;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Game.Actor;

namespace Client.Game.Controller.State
{
    public class CatMove : BaseFSM {
        public override void OnStart(Base3DActor self) {
            CatActor actor = (CatActor)self;

            // 移動目標への移動
            Vector3 toTarget = actor.targetPosition - actor.GetPosition();
            actor.cachedTransform.localRotation = Quaternion.LookRotation(toTarget.normalized);

            Debug.Log("CatMove:" + actor.targetPosition + "time:" + toTarget.magnitude);

            // Duration is baseTime × distanceFactor. A 200-unit walk gives 12 × 0.2 = 2.4 s, and a
            // 1000-unit run gives 3 × 1.0 = 3 s, or 1.5 s when fast.
            float baseTime = toTarget.magnitude < 300f ? 12.0f : 3f;

            // fastMove halves the time per unit.
            float distanceFactor = actor.fastMove ? 0.0005f * toTarget.magnitude : 0.001f * toTarget.magnitude;
            // Walk for moves under 300 units and run otherwise; fastMove always runs.
            string animKey = toTarget.magnitude < 300f ? CatActor.AnimationKey.walk.ToString():CatActor.AnimationKey.run.ToString();
            if (actor.fastMove) {
                animKey = CatActor.AnimationKey.run.ToString();
            }

            actor.catView.SetAnimation(animKey);

            actor.cachedTransform.DOLocalMove(actor.targetPosition, /* duration */ baseTime * distanceFactor)
                .SetEase(Ease.Linear)
                .OnComplete(() => {
                        actor.fastMove = false;
                        // Food targets are set by CatIdle, so arriving with one leads to eating.
                        actor.ChangeState(actor.targetFood == null ? CatActor.State.CatIdle : CatActor.State.CatEat);
                    }
                );

        }

        public override void OnUpdate(Base3DActor self) {
            CatActor actor = (CatActor)self;
            actor.UpdateDispParam();
        }
    }
}
