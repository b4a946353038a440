using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// Button of a list entry: hands its handler the entry's index instead of the button.
	/// </summary>
	public class ZZTk2dGUIEventSenderScrollListButtonClick : ZZGUIEventSender
	{
		private int buttonIndex;

		public override void OnInitializeGUIComponent()
		{
			GetComponent<tk2dUIItem>().OnDownUIItem += OnGUIEvent;
		}

		/// <summary>
		/// Sets the index handed to the handler; list views set it again when an entry is reused.
		/// </summary>
		public void SetButtonIndex(int _index)
		{
			buttonIndex = _index;
		}

		public override void OnGUIEvent(object _object)
		{
			viewSender.OnReceiveEvent(buttonIndex);
		}
	}
}
