// Stand-in for DOTween (DG.Tweening), which no registry serves: a small working replacement with
// the two tweens the scripts use. A tween rides on its target's object and advances with its frames.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear }

	public class Tweener : MonoBehaviour
	{
		internal float duration, elapsed;
		internal Action<float> apply;
		internal Action finish;
		TweenCallback onComplete;

		public Tweener SetEase(Ease ease) { return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

		void Update()
		{
			elapsed += Time.deltaTime;
			if (elapsed < duration) { apply(elapsed / duration); return; }
			finish();
			Destroy(this);
			if (onComplete != null) onComplete();
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener Tween(Transform target, float duration, Action<float> apply, Action finish)
		{
			Tweener t = target.gameObject.AddComponent<Tweener>();
			t.duration = duration;
			t.apply = apply;
			t.finish = finish;
			return t;
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			float from = target.position.x;
			Action<float> apply = k => target.position = new Vector3(from + (endValue - from) * k, target.position.y, target.position.z);
			return Tween(target, duration, apply, () => apply(1));
		}

		/// <summary>Jitters the position within strength each frame, then puts it back.</summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
		{
			Vector3 from = target.position;
			return Tween(target, duration, k => target.position = from + new Vector3(UnityEngine.Random.Range(-strength, strength), UnityEngine.Random.Range(-strength, strength), 0), () => target.position = from);
		}
	}
}
