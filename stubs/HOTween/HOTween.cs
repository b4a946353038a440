// Stand-in for the HOTween plug-in's HOTween class (Holoville.HOTween): a small tweener on the virtual clock, run by a hidden object.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween
	{
		// Advances every running tween by Time.deltaTime each frame; it lives on a hidden object kept across scene loads.
		internal sealed class TweenRunner : MonoBehaviour
		{
			internal readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

			void Update()
			{
				foreach (ABSTweenComponent tween in tweens.ToArray())
				{
					bool done;
					try
					{
						done = tween.killed || tween.TargetGone || tween.Advance(Time.deltaTime);
					}
					catch (Exception e)
					{
						Debug.LogException(e is TargetInvocationException inner ? inner.InnerException : e);
						done = true;
					}
					if (done)
					{
						tweens.Remove(tween);
					}
				}
			}
		}

		static TweenRunner runner;

		internal static TweenRunner Runner
		{
			get
			{
				if (runner == null)
				{
					var go = new GameObject("HOTween") { hidden = true };
					UnityEngine.Object.DontDestroyOnLoad(go);
					runner = go.AddComponent<TweenRunner>();
				}
				return runner;
			}
		}

		/// <summary>Tweens the named properties of the target to their end values; a tween of no length and no delay is applied at once.</summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			var tweener = new Tweener(target, duration, parms);
			if (duration > 0f || parms.delay > 0f || !tweener.Advance(0f))
			{
				Runner.tweens.Add(tweener);
			}
			return tweener;
		}

		/// <summary>Jiggles the property around its value by fromVal times amplitude, dying down, and leaves it where it started.</summary>
		public static Tweener Shake(object target, float duration, string propName, object fromVal, float amplitude, float period)
		{
			var tweener = new Tweener(target, duration, new TweenParms().Prop(propName, fromVal));
			tweener.shakeAmplitude = amplitude;
			tweener.shakePeriod = period;
			Runner.tweens.Add(tweener);
			return tweener;
		}

		/// <summary>Stops the tweens of the target, and the sequences that hold one.</summary>
		public static int Kill(object target)
		{
			List<ABSTweenComponent> found = Runner.tweens.FindAll(tween => tween.IsLinkedTo(target));
			found.ForEach(tween => tween.Kill());
			Runner.tweens.RemoveAll(found.Contains);
			return found.Count;
		}
	}

	public enum EaseType
	{
		Linear,
		EaseInBack,
		EaseOutQuad,
		EaseOutBack,
		EaseInCirc
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}
}
