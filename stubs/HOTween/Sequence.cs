// Stand-in for HOTween's Sequence: tweens and intervals one after another; Append returns the Sequence so calls chain.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		readonly List<KeyValuePair<float, ABSTweenComponent>> items = new List<KeyValuePair<float, ABSTweenComponent>>();
		float duration;

		internal override float Duration
		{
			get { return duration; }
		}

		/// <summary>Takes the tween over from HOTween and places it after what is already in the sequence.</summary>
		public Sequence Append(ABSTweenComponent twMember)
		{
			HOTween.Runner.tweens.Remove(twMember);
			items.Add(new KeyValuePair<float, ABSTweenComponent>(duration, twMember));
			duration += twMember.Length;
			return this;
		}

		public Sequence AppendInterval(float duration)
		{
			this.duration += duration;
			return this;
		}

		public void Play()
		{
			if (!HOTween.Runner.tweens.Contains(this))
			{
				HOTween.Runner.tweens.Add(this);
			}
		}

		internal override bool IsLinkedTo(object target)
		{
			return items.Exists(item => item.Value.IsLinkedTo(target));
		}

		internal override void Render(float t)
		{
			foreach (var item in items)
			{
				ABSTweenComponent tween = item.Value;
				if (!tween.killed && !tween.TargetGone && (t >= item.Key || tween.begun))
				{
					tween.Goto(Math.Max(0f, t - item.Key));
				}
			}
		}
	}
}
