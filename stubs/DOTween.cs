// Stand-in for DOTween: tweens that advance with the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutBack
	}

	public class Tween
	{
		internal static readonly List<Tween> Running = new List<Tween>();
		private readonly object _target;
		private readonly float _duration;
		private readonly Action<float> _apply;
		private Action _onComplete;
		private Ease _ease;
		private float _overshoot;
		private float _elapsed;

		internal Tween(object target, float duration, Action<float> apply)
		{
			_target = target;
			_duration = duration;
			_apply = apply;
			Running.Add(this);
		}

		public Tween OnComplete(Action action)
		{
			_onComplete = action;
			return this;
		}

		public Tween SetEase(Ease ease, float overshoot = 1.70158f)
		{
			_ease = ease;
			_overshoot = overshoot;
			return this;
		}

		internal static void Step(float seconds)
		{
			foreach (Tween tween in Running.ToList().Where(Running.Contains))
			{
				tween._elapsed += seconds;
				float t = Math.Min(tween._elapsed / tween._duration, 1f) - 1f;
				tween._apply?.Invoke(tween._ease == Ease.OutBack ? t * t * ((tween._overshoot + 1f) * t + tween._overshoot) + 1f : t + 1f);
				if (tween._elapsed >= tween._duration)
				{
					Running.Remove(tween);
					tween._onComplete?.Invoke();
				}
			}
		}

		internal static void Kill(object target)
		{
			Running.RemoveAll(tween => tween._target == target);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOLocalMove(this Transform transform, Vector3 to, float duration)
		{
			Vector3 from = transform.localPosition;
			return new Tween(transform, duration, t => transform.localPosition = from + (to - from) * t);
		}

		public static Tween DOScale(this Transform transform, Vector3 to, float duration)
		{
			Vector3 from = transform.localScale;
			return new Tween(transform, duration, t => transform.localScale = from + (to - from) * t);
		}

		public static Tween DOScale(this Transform transform, float to, float duration) => transform.DOScale(Vector3.one * to, duration);

		public static void DOKill(this Component target) => Tween.Kill(target);
	}

	public static class DOVirtual
	{
		/// <summary>
		/// The ignoreTimeScale argument is unused here: every tween, delayed calls included,
		/// advances only by the seconds Engine.Frame passes, whereas in DOTween ignoreTimeScale
		/// runs a tween on unscaled time.
		/// </summary>
		public static Tween DelayedCall(float delay, Action callback, bool ignoreTimeScale = true) => new Tween(null, delay, null).OnComplete(callback);
	}
}
