/*
 * Holds a cat's state-machine data and parameter access. Initialize sets up the base actor, a
 * ParamRepository over the model and growth time, and the CatView, then enters CatInit. States are
 * switched by enum name through FSMManager, and the public fields (idle time, move target, food
 * list, flags) are shared with those states. Height and hunger go through the repository, while
 * stress is read straight from the model.
 */
using UnityEngine;
using Client.Game.Model;
using Client.Game.View;
using Client.Game.Controller.State;
using Client.Framework.Actor;
using Client.Framework.Core;
using System;
using System.Collections.Generic;

namespace Client.Game.Actor
{
public class CatActor: Base3DActor
{
	public enum State
	{
    CatInit,
    CatIdle,
    CatMove,
    CatEat,
    CatEatEnd,
    CatTouch,

	}

  public Action<CatActor> onTouched = delegate { };

  public enum AnimationKey
  {
    idle = 0,
    idle2,
    walk,
    run,
    touch,
    touch2,
    death,
    eat,
  }

  public bool animationEnd;

  public GrowthTimeModel timeModel;

  public CatView catView;

  // idle状態での放置時間をカウント。（放置時間が一定時間以上になるとIdle2モーションを再生。)
  public float idleTime;
  // 早歩きの状態かどうか。（とりあえず猫女の走り、歩き判定はMoveTarget.distanceを見て判断している)
  public bool fastMove;

  public Vector3 targetPosition;

  public bool motionEnd;

  public List<FoodActor> targetFoodList = new List<FoodActor>();

  public FoodActor targetFood;

  // ある程度食べたらムシるのでカウントを行う。
  public int step;

  public bool child;

  // おねだりで座ってるかどうかのフラグ
  public bool sit;

  ParamRepository paramRepository;

  public void Initialize( CharactorParamModel model, GrowthTimeModel timeModel, Transform transform, Transform paramTransform )
  {
    base.Initialize( model, transform );
    this.timeModel = timeModel;
    paramRepository = new ParamRepository();
    paramRepository.model = model;
    paramRepository.timeModel = timeModel;

    catView.Initialize( paramTransform );
    catView.SetName( model.name );

    // CatInit is entered last, so the repository, timeModel and view are already set if the state
    // reads them.
    ChangeState( State.CatInit );
  }


  public override Vector3 GetPosition()
  {
    // The position is taken from the view's transform, not from the actor's own.
    return catView.cachedTransform.localPosition; 	
  }

  public override void OnTouchObject()
  {
    // The state change is requested before onTouched runs.
    ChangeState( State.CatTouch );
    onTouched( this );
  }


  #region Parameter

  public float GetScale()
  {
    // Reports only the x axis of the view's scale transform.
    return catView.scaleTransform.localScale.x;
  }

  int currentHeight;
  public int GetCurrentHeight()
  {
    return paramRepository.GetCurrentHeight();
  }

  public void UpdateHeight( int newHeight )
  {
    paramRepository.UpdateHeight( newHeight );
  }

  public int GetCurrentHungry()
  {
		return paramRepository.GetCurrentHungry();
  }

  public void UpdateHungry( int newHungry )
  {
    paramRepository.UpdateHungry( newHungry );
  }

  public int GetCurrentStress()
  {
    // Reads from the model, while UpdateStress writes through the repository.
    return model.stress;
  }

  public void UpdateStress( int newStress )
  {
    paramRepository.UpdateStress( newStress );
  }

  public void UpdateModelSize()
  {
  }


  public void UpdateDispParam()
  {
    catView.SetHeight( GetCurrentHeight() );
    catView.SetHungry( GetCurrentHungry() );
    catView.SetStress( GetCurrentStress() );
  }

  public bool IsDispName()
  {
    return catView.IsDispName();
  }

  public void DispNameParam( bool disp )
  {
    catView.DispName( disp );
  }

  public void DispHungryParam( bool disp )
  {
    catView.DispHungry( disp );
  }

  public void AddGauge( int diff, int param, Action onTweenFinished )
  {
    // Calls onTweenFinished right away, synchronously.
    onTweenFinished();
  }

  public void SetEatTarget( FoodActor food )
  {
    // Appends to the list, so the same food can be added twice; targetFood itself is not changed.
    targetFoodList.Add( food );
  }

  public void SetMoveTarget( Vector2 target )
  {
    // The Vector2 becomes a Vector3 with z set to 0; for example, (3,4) becomes (3,4,0).
    targetPosition = target;
  }
  #endregion

  public void ChangeState( State state )
  {
    SceneSingleton< FSMManager >.Instance.ChangeState( this, state.ToString() );
  }
}
}
