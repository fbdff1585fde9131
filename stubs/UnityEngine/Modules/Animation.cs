// Stand-in for UnityEngine's Animator and legacy Animation (the Unity engine is not available here): no curves
// are sampled; a state or clip runs for the length the host registered in AnimationClipRegistry and then sends
// the clip's animation events to its GameObject with SendMessage.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AnimationClipRegistry
	{
		static readonly Dictionary<string, KeyValuePair<float, string[]>> clips = new Dictionary<string, KeyValuePair<float, string[]>>();

		public static void Register(string clipOrStateName, float length, params string[] eventFunctionNames)
		{
			clips[clipOrStateName] = new KeyValuePair<float, string[]>(length, eventFunctionNames ?? new string[0]);
		}

		public static void Clear() { clips.Clear(); }

		public static bool Contains(string name) { return name != null && clips.ContainsKey(name); }

		// Starts a run of a registered clip; null (with Unity's warning) for an unknown name.
		internal static ClipRun Start(string name, float normalizedTime)
		{
			KeyValuePair<float, string[]> clip;
			if (name == null || !clips.TryGetValue(name, out clip)) {
				Debug.LogWarning("Animation state or clip could not be found: " + name);
				return null;
			}
			return new ClipRun { name = name, length = clip.Key, events = clip.Value, time = clip.Key * Mathf.Clamp01(normalizedTime) };
		}
	}

	internal class ClipRun
	{
		public string name;
		public float length, time;
		public string[] events;

		// Returns true when the clip has ended, after its events were sent.
		public bool Advance(float dt, GameObject target)
		{
			time += dt;
			if (time < length) return false;
			foreach (string e in events) target.SendMessage(e);
			return true;
		}
	}

	public class Animator : Behaviour
	{
		ClipRun run;
		readonly List<string> triggers = new List<string>();

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			run = AnimationClipRegistry.Start(stateName, normalizedTime);
		}

		// A trigger starts the state of the same name on the next update and is consumed then.
		public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }

		void Update()
		{
			string trigger = triggers.FindLast(AnimationClipRegistry.Contains);
			if (trigger != null) {
				triggers.Remove(trigger);
				run = AnimationClipRegistry.Start(trigger, 0f);
			}
			ClipRun r = run;
			if (r != null && r.Advance(Time.deltaTime, gameObject) && run == r) run = null;
		}

		// Like Unity, a disabled animator starts over from nothing when it is enabled again.
		void OnDisable()
		{
			run = null;
			triggers.Clear();
		}
	}

	public class Animation : Behaviour
	{
		ClipRun run;

		public bool Play(string animation)
		{
			run = AnimationClipRegistry.Start(animation, 0f);
			return run != null;
		}

		public void CrossFade(string animation) { Play(animation); }
		public bool IsPlaying(string name) { return run != null && run.name == name; }

		void Update()
		{
			ClipRun r = run;
			if (r != null && r.Advance(Time.deltaTime, gameObject) && run == r) run = null;
		}

		void OnDisable() { run = null; }
	}
}
