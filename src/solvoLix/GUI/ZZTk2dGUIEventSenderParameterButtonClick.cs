using System.Collections;
using UnityEngine;
using solvoLix.Definition.Type;

namespace solvoLix.GUI
{
	/// <summary>
	/// Button that hands its handler a ButtonClickParameter holding the Hashtable the view set.
	/// </summary>
	public class ZZTk2dGUIEventSenderParameterButtonClick : ZZGUIEventSender
	{
		private Hashtable buttonParameter;

		public override void OnInitializeGUIComponent()
		{
			GetComponent<tk2dUIItem>().OnDownUIItem += OnGUIEvent;
		}

		public void SetButtonParameter(Hashtable _parameter)
		{
			buttonParameter = _parameter;
		}

		public override void OnGUIEvent(object _object)
		{
			viewSender.OnReceiveEvent(new ButtonClickParameter { parameter = buttonParameter });
		}
	}
}
