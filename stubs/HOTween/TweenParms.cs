// Stand-in for HOTween's TweenParms: the chained settings of a tween.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal readonly List<Tuple<string, object, bool>> props = new List<Tuple<string, object, bool>>();
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endValue)
		{
			return Prop(propName, endValue, false);
		}

		/// <summary>The property or field to tween, its end value (or a plug-in), and whether the value adds to the start.</summary>
		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			props.Add(Tuple.Create(propName, endValue, isRelative));
			return this;
		}

		/// <summary>Every ease is linear here.</summary>
		public TweenParms Ease(EaseType easeType)
		{
			return this;
		}

		public TweenParms Ease(EaseType easeType, float overshoot)
		{
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
