// Stand-in for the iTween plug-in: ValueTo moves a float on the virtual clock and sends each value to the target by its "onupdate" name.
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public static class iTween
{
	sealed class ValueTween : ABSTweenComponent
	{
		internal GameObject target;
		internal float from;
		internal float to;
		internal float time;
		internal string onUpdate;

		internal override float Duration
		{
			get { return time; }
		}

		internal override bool TargetGone
		{
			get { return target == null; }
		}

		internal override void Render(float t)
		{
			float progress = time > 0f ? t / time : 1f;
			target.SendMessage(onUpdate, from + (to - from) * progress, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Keys used: "from", "to", "time", "delay" (numbers) and "onupdate" (a method name on the target).</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = new ValueTween
		{
			target = target,
			from = Convert.ToSingle(args["from"]),
			to = Convert.ToSingle(args["to"]),
			time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f,
			onUpdate = (string)args["onupdate"],
			delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f
		};
		HOTween.Runner.tweens.Add(tween);
	}

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}
}
