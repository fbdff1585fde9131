/*
 * Base for a state. Subclasses act on the entity given to RegisterEntity and implement the start,
 * per-frame update and teardown steps.
 */
using UnityEngine;

namespace Client.Framework.Scene
{
		public abstract class FSMState <T>
		{
				public string stateName;
				protected T entity;

				public void RegisterEntity (T entity)
				{
						this.entity = entity;
				}

				public abstract void OnStart ();

				public abstract void OnUpdate ();

				public abstract void OnDestroy ();

		}
}
