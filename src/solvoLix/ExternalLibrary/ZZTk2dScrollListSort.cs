using UnityEngine;

namespace solvoLix.ExternalLibrary
{
	/// <summary>
	/// Virtual scrolling for a tk2d scroll list: the list scrolls over contentCount entries while
	/// only the visible item objects exist, and updateScroll tells the view which entries those
	/// objects now show.
	/// </summary>
	public class ZZTk2dScrollListSort : MonoBehaviour
	{
		/// <summary>
		/// Called with the first and last entry index shown when the list moves.
		/// </summary>
		public delegate void UpdateScroll(int _beginIndex, int _endIndex);
		public UpdateScroll updateScroll;

		/// <summary>
		/// How many item objects fit on the screen (set on the scene's list).
		/// </summary>
		public int visibleItemCount = 8;

		private int contentCount;

		/// <summary>
		/// Forgets the entries; the view destroys the item objects itself.
		/// </summary>
		public void RemoveAllItem()
		{
			contentCount = 0;
		}

		public void SetContentCount(int _count)
		{
			contentCount = _count;
		}

		/// <summary>
		/// Scrolls back to the first entry and tells the view, when it listens, what is shown.
		/// </summary>
		public void Reposition()
		{
			if (updateScroll != null)
			{
				updateScroll(0, Mathf.Min(visibleItemCount, contentCount) - 1);
			}
		}

		public int GetVisibleItemCount()
		{
			return visibleItemCount;
		}
	}
}
