// Stand-in for DOTween (namespace DG.Tweening), the tween library (not available here).
// Tweens run for real on the frame loop: a hidden runner behaviour advances them by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only three eases exist in this stub, where DOTween offers many more (InOutSine, OutBack and
	/// others), so SetEase can choose only from these.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutQuint }

	public class Tween
	{
		internal Ease ease = Ease.OutQuad;	// DOTween's default ease
		internal TweenCallback onComplete;
		internal readonly UnityEngine.Object target;
		readonly Func<Vector3> getter;
		readonly Action<Vector3> setter;
		readonly Vector3 end;
		readonly float duration;
		Vector3 start;
		float elapsed;
		bool started, playing = true;

		internal Tween(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
		{
			this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration;
		}

		internal void Pause() { playing = false; }

		internal void Play() { playing = true; }

		// Advances the tween; false once it is over (completed, or its target was destroyed).
		internal bool Step(float dt)
		{
			if (target == null) return false;
			if (!playing) return true;
			if (!started) { start = getter(); started = true; }
			elapsed += dt;
			float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
			setter(start + (end - start) * Evaluate(t));
			if (t < 1f) return true;
			if (onComplete != null) onComplete();
			return false;
		}

		float Evaluate(float t)
		{
			switch (ease)
			{
			case Ease.Linear: return t;
			case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
			default: return -t * (t - 2f);
			}
		}
	}

	public sealed class Tweener : Tween
	{
		internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
			: base(target, getter, setter, end, duration) {}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenRunner runner;

		public static void Init() { EnsureRunner(); }

		/// <summary>
		/// Counts every tween in the list, paused ones included, where DOTween counts only the
		/// tweens that this call actually pauses; PlayAll below counts in the same way.
		/// </summary>
		public static int PauseAll()
		{
			foreach (var t in tweens) t.Pause();
			return tweens.Count;
		}

		public static int PlayAll()
		{
			foreach (var t in tweens) t.Play();
			return tweens.Count;
		}

		internal static int Kill(UnityEngine.Object target) { return tweens.RemoveAll(t => t.target == target); }

		internal static T Add<T>(T tween) where T : Tween
		{
			EnsureRunner();
			tweens.Add(tween);
			return tween;
		}

		internal static void Step(float dt)
		{
			// A snapshot, because OnComplete callbacks start new tweens.
			foreach (var t in tweens.ToArray())
				if (!t.Step(dt)) tweens.Remove(t);
		}

		static void EnsureRunner()
		{
			if (runner != null) return;
			var go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<DOTweenRunner>();
		}
	}

	sealed class DOTweenRunner : MonoBehaviour
	{
		void Update() { DOTween.Step(Time.deltaTime); }
	}

	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target) { return DOTween.Kill(target); }

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration));
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration));
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween { tween.ease = ease; return tween; }
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween { tween.onComplete = action; return tween; }
	}
}
