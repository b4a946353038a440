using UnityEngine;
using solvoLix.View;

namespace solvoLix.GUI
{
	/// <summary>
	/// Base of the button senders: turns a GUI event into a call of the ZZViewSender on the same
	/// object.
	/// </summary>
	public class ZZGUIEventSender : MonoBehaviour
	{
		protected ZZViewSender viewSender;

		/// <summary>
		/// Runs in AddComponent, so a button built by code works at once.
		/// </summary>
		protected void Awake()
		{
			viewSender = GetComponent<ZZViewSender>();
			OnInitializeGUIComponent();
		}

		/// <summary>
		/// Subscribes the sender to its GUI component's event.
		/// </summary>
		public virtual void OnInitializeGUIComponent()
		{
		}

		/// <summary>
		/// Handles the GUI event; _object is what the GUI component raised it with.
		/// </summary>
		public virtual void OnGUIEvent(object _object)
		{
		}
	}
}
