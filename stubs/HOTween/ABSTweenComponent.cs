// Stand-in for HOTween's ABSTweenComponent: the timing Tweener and Sequence share (delay, loops, OnComplete); easing is linear.
using System;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponent
	{
		internal float delay;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;
		internal bool killed;
		internal bool begun;
		bool completed;
		float elapsed;

		/// <summary>Number of loops, -1 for endless.</summary>
		public int loops { get; set; } = 1;

		/// <summary>The length of one loop.</summary>
		internal abstract float Duration { get; }

		internal float Length
		{
			get { return delay + (loops < 0 ? Duration : Duration * loops); }
		}

		internal virtual bool TargetGone
		{
			get { return false; }
		}

		public void Kill()
		{
			killed = true;
		}

		internal virtual bool IsLinkedTo(object target)
		{
			return false;
		}

		internal bool Advance(float deltaTime)
		{
			elapsed += deltaTime;
			return Goto(elapsed);
		}

		/// <summary>Shows the tween as it is the given time after it was started; true once it is over (OnComplete runs then, once).</summary>
		internal bool Goto(float time)
		{
			float t = time - delay;
			if (t < 0f)
			{
				return false;
			}
			if (!begun)
			{
				begun = true;
				Begin();
			}
			float d = Duration;
			bool finished = loops >= 0 && t >= d * loops;
			int loop = finished ? Math.Max(loops - 1, 0) : d > 0f ? (int)(t / d) : 0;
			float local = finished ? d : t - loop * d;
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				local = d - local;
			}
			Render(local);
			if (!finished)
			{
				completed = false;
				return false;
			}
			if (!completed)
			{
				completed = true;
				onComplete?.Invoke();
			}
			return true;
		}

		internal virtual void Begin()
		{
		}

		/// <summary>Shows the point t (0 to Duration) of one loop.</summary>
		internal abstract void Render(float t);
	}
}
