using Holoville.HOTween;
using UnityEngine;
using solvoLix.GUI;

/// <summary>
/// Short forms of the HOTween tweens the views use most.
/// </summary>
public static class ZZTweener
{
	/// <summary>
	/// Tweens localPosition to _to, or by _to when _relative is set; _loops -1 repeats for ever.
	/// </summary>
	public static void MoveTo(Transform _target, float _duration, Vector3 _to, float _delay = 0f, bool _relative = false, EaseType _ease = EaseType.Linear, int _loops = 1, LoopType _loopType = LoopType.Restart)
	{
		HOTween.To(_target, _duration, new TweenParms().Prop("localPosition", _to, _relative).Delay(_delay).Ease(_ease).Loops(_loops, _loopType));
	}

	/// <summary>
	/// Fades the alpha modifier to _alpha.
	/// </summary>
	public static void AlphaTo(ZZGUIModifierAlpha _target, float _duration, float _alpha, float _delay)
	{
		HOTween.To(_target, _duration, new TweenParms().Prop("Alpha", _alpha).Delay(_delay));
	}

	/// <summary>
	/// Counts from _from to _to and sends the method named _onUpdate to _target with each value
	/// (as SendMessage does, so a private receiver works).
	/// </summary>
	public static void ValueTo(GameObject _target, float _from, float _to, float _duration, string _onUpdate, float _delay)
	{
		HOTween.To(new ValueSender(_target, _onUpdate, _from), _duration, new TweenParms().Prop("Value", _to).Delay(_delay));
	}

	/// <summary>
	/// The number ValueTo tweens; each value set is sent to the target.
	/// </summary>
	private class ValueSender
	{
		private GameObject target;
		private string method;
		private float value;

		public ValueSender(GameObject _target, string _method, float _from)
		{
			target = _target;
			method = _method;
			value = _from;
		}

		public float Value
		{
			get { return value; }
			set
			{
				this.value = value;
				target.SendMessage(method, value);
			}
		}
	}
}
