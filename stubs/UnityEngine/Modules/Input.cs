// Stand-in for UnityEngine's Input (the Unity engine is not available here): the host is mouse button 0. Each
// SetMouse call is one state; Engine.Step calls NextFrame at the start of a frame, which takes the next queued
// state, so a press and a release set between two frames land on two frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Queue<KeyValuePair<bool, Vector3>> pending = new Queue<KeyValuePair<bool, Vector3>>();
		static bool down, wasDown;
		static Vector3 position;

		public static void SetMouse(bool down, Vector3 position) { pending.Enqueue(new KeyValuePair<bool, Vector3>(down, position)); }

		public static void NextFrame()
		{
			wasDown = down;
			if (pending.Count == 0) return;
			KeyValuePair<bool, Vector3> next = pending.Dequeue();
			down = next.Key;
			position = next.Value;
		}

		public static void Clear()
		{
			pending.Clear();
			down = wasDown = false;
			position = Vector3.zero;
		}

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down && !wasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !down && wasDown; }
	}
}
