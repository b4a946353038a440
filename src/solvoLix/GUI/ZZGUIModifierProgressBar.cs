using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// A gauge filled to Value, 0 to 1.
	/// </summary>
	public class ZZGUIModifierProgressBar : MonoBehaviour
	{
		private float value;
		public float Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
