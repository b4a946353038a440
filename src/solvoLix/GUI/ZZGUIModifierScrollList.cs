using System.Collections.Generic;
using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// A scrolling list: the items are put under it in the order they are added.
	/// </summary>
	public class ZZGUIModifierScrollList : MonoBehaviour
	{
		private List<GameObject> items = new List<GameObject>();

		public int Length
		{
			get { return items.Count; }
		}

		public void AddItem(GameObject _item)
		{
			_item.transform.parent = transform;
			items.Add(_item);
		}

		public GameObject GetItem(int _index)
		{
			return items[_index];
		}
	}
}
