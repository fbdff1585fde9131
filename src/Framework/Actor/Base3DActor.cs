/*
 * Base for 3D actors. Initialize binds a parameter model and a parent transform and clears the
 * destroy flag. OnUpdate hands the actor to its state machine, and ActorPool polls the destroy
 * flag to retire the actor.
 */
using UnityEngine;
using Client.Framework;
using Client.Framework.View;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Framework.InputDevice;
using Client.Game.Model;
using Client.Game.Controller.State;

namespace Client.Framework.Actor
{
	public class Base3DActor : TransformBehaviour
	{
		private static int incrementId = 1;

		/// <summary>
		/// Each instance takes the next value of the shared counter, starting at 1.
		/// </summary>
		public int uniqId = incrementId++;
		public BaseFSM state;
		public CharactorParamModel model;	

		protected bool destroyRequest;

		// ============================================
		// public
		// ============================================
		public virtual void Initialize(CharactorParamModel model, Transform transform)
		{
			this.model = model;
			this.destroyRequest = false;
			cachedTransform.SetParent(transform);
		}

		public virtual void OnUpdate()
		{
			// state must be assigned before the first update.
			state.OnUpdate(this);
		}

		public virtual bool IsDestory()
		{	
			return destroyRequest;
		}

		public virtual Vector3 GetPosition()
		{
			return Vector3.zero;			
		}

		public virtual void SelfDestroyRequest(bool request = true)
		{
			destroyRequest = request;
		}

		public virtual void OnTouchObject()
		{

		}

	}

}
