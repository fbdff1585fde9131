/*
 * Represents a food item that the scene's state machine drives between a thrown state and an idle
 * state. Initialize parents the item and enters FoodIdle. States are switched by their enum name
 * through FSMManager, and the eat counter and the throw-finish callback are there for those states
 * to use.
 */
using UnityEngine;
using System;
using Client.Framework.Core;
using Client.Game.View;
using Client.Game.Model;

namespace Client.Framework.Actor
{
  public class FoodActor : Base3DActor
  {

    public enum State
    {
			FoodThrow,
			FoodIdle
    }

    // 放置時間のカウント用変数
    public float idleTime;

    // 食べられた回数
    public int eated;

    public Vector3 targetPosition;

		public Action onThrowFinish = delegate {};

    public void Initialize( Transform transform )
    {
      base.Initialize( null, transform );
      // The same transform is both handed to the base initializer, with no model, and made the
      // parent.
      cachedTransform.SetParent( transform );

      ChangeState( State.FoodIdle );
    }

    public void SetActive( bool active )
    {
      cachedGameObject.SetActive( active );
    }

    public bool IsActive()
    {
      return cachedGameObject.activeSelf;
    }

    public override Vector3 GetPosition()
    {
      return cachedTransform.localPosition; 
    }

		public void OnThrowFinish(){
			
			onThrowFinish();
		}

    public void Eated()
    {
      eated++;
    }
    

    /// <summary>
    /// The enum member's name is the string sent to FSMManager, so renaming a member changes the
    /// state that is requested.
    /// </summary>
    public void ChangeState( State state )
    {
      SceneSingleton<Game.Controller.State.FSMManager>.Instance.ChangeState( this, state.ToString() );
    }
  }
}
