using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// Slider: hands its handler the float Value of the ZZGUIModifierSliderBar on the same object.
	/// </summary>
	public class ZZTk2dGUIEventSenderSlider : ZZGUIEventSender
	{
		public override void OnInitializeGUIComponent()
		{
			GetComponent<tk2dUIItem>().OnDownUIItem += OnGUIEvent;
		}

		public override void OnGUIEvent(object _object)
		{
			viewSender.OnReceiveEvent(GetComponent<ZZGUIModifierSliderBar>().Value);
		}
	}
}
