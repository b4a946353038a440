using System.Collections.Generic;

/// <summary>
/// Random order for lists.
/// </summary>
public static class ExtRandom<T>
{
	/// <summary>
	/// Shuffles the list in place (Fisher-Yates with UnityEngine.Random) and returns it.
	/// </summary>
	public static List<T> Shuffle(List<T> _list)
	{
		for (int i = _list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T item = _list[i];
			_list[i] = _list[j];
			_list[j] = item;
		}
		return _list;
	}
}
