using UnityEngine;
using solvoLix.Scene;

namespace solvoLix.View
{
	/// <summary>
	/// Names the scene handler a button calls; the button's ZZGUIEventSender hands it the event.
	/// </summary>
	public class ZZViewSender : MonoBehaviour
	{
		public string functionName;

		/// <summary>
		/// Sends functionName with the argument to the scene object the way SendMessage does, so the
		/// scene controller and every state on that object get it, disabled states too.
		/// </summary>
		public void OnReceiveEvent(object _arg)
		{
			ZZScene.Instance.gameObject.SendMessage(functionName, _arg);
		}
	}
}
