using System.Collections.Generic;

namespace Client.Framework.Scene
{
		/// <summary>
		/// シーンの状態を名前で切り替える。状態はentityを共有する
		/// </summary>
		public class SceneFSMController <T>
		{
				private T entity;
				private Dictionary<string, FSMState<T>> stateList = new Dictionary<string, FSMState<T>> ();
				private FSMState<T> currentState;

				public SceneFSMController (T entity)
				{
						this.entity = entity;
				}

				/// <summary>
				/// 同じ名前で登録すると置き換える
				/// </summary>
				public void RegisterState (string name, FSMState<T> state)
				{
						state.stateName = name;
						state.RegisterEntity (entity);
						stateList [name] = state;
				}

				/// <summary>
				/// 今の状態のOnDestroyの後に次の状態のOnStart
				/// </summary>
				public void ChangeState (string name)
				{
						if (currentState != null) {
								currentState.OnDestroy ();
						}
						currentState = stateList [name];
						currentState.OnStart ();
				}

				public void OnUpdate ()
				{
						if (currentState != null) {
								currentState.OnUpdate ();
						}
				}
		}
}
