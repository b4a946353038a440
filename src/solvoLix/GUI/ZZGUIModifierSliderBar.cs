using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// A slider set to Value, 0 to 1; ZZTk2dGUIEventSenderSlider hands Value to the handler.
	/// </summary>
	public class ZZGUIModifierSliderBar : MonoBehaviour
	{
		private float value;
		public float Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
