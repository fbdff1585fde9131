using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.InputDevice
{
	/// <summary>
	/// タッチ入力。マウスの左ボタンを1本の指として扱い、読むたびにUnityEngine.Inputから求める
	/// </summary>
	public class InputManager : GameSingleton<InputManager>
	{
		public enum Touch
		{
			None,
			Began,
			Moved,
			Ended,
		}

		/// <summary>
		/// 押した瞬間がBegan、押している間がMoved、離した瞬間がEnded
		/// </summary>
		public Touch phase
		{
			get
			{
				if (Input.GetMouseButtonDown(0)) {
					return Touch.Began;
				}
				if (Input.GetMouseButtonUp(0)) {
					return Touch.Ended;
				}
				return Input.GetMouseButton(0) ? Touch.Moved : Touch.None;
			}
		}

		/// <summary>
		/// 押している間と離した瞬間のフレームは1
		/// </summary>
		public int touchCount
		{
			get { return (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) ? 1 : 0; }
		}

		/// <summary>
		/// スクリーン座標
		/// </summary>
		public Vector3 GetTouchPosition()
		{
			return Input.mousePosition;
		}

		/// <summary>
		/// タッチ位置をcameraのワールド座標にする。指は1本なのでindexは0だけ
		/// </summary>
		public Vector3 GetTouchScreenPosition(int index, Camera camera)
		{
			return camera.ScreenToWorldPoint(GetTouchPosition());
		}
	}
}
