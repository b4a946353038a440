// Stand-in for 2D Toolkit's tk2dUIItem (a touchable item): the host presses it with SimulateClick.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	/// <summary>Host API: a press, OnDownUIItem then OnReleaseUIItem with this item; an exception in a handler is logged.</summary>
	public void SimulateClick()
	{
		try
		{
			OnDownUIItem?.Invoke(this);
			OnReleaseUIItem?.Invoke(this);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
