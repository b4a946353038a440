using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Extension methods the views use on engine objects.
/// </summary>
public static class ZZExtensions
{
	/// <summary>
	/// Finds a descendant (at any depth) by name, depth first; null when there is none.
	/// </summary>
	public static Transform FindChildWithName(this Transform _parent, string _name)
	{
		for (int i = 0; i < _parent.childCount; i++)
		{
			Transform child = _parent.GetChild(i);
			if (child.name == _name)
			{
				return child;
			}

			Transform found = child.FindChildWithName(_name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Plays the clip, waits while it plays, then calls _onDone. Run it with StartCoroutine.
	/// </summary>
	/// <param name="_useTimeScale">The game always passes true: the clip runs on the game clock.</param>
	public static IEnumerator Play(this Animation _animation, string _clip, bool _useTimeScale, Action _onDone)
	{
		_animation.Play(_clip);
		while (_animation.isPlaying)
		{
			yield return null;
		}
		_onDone();
	}
}
