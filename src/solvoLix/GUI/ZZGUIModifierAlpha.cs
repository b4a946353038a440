using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// Transparency of an object and its children, 0 (invisible) to 1.
	/// </summary>
	public class ZZGUIModifierAlpha : MonoBehaviour
	{
		private float alpha = 1f;
		public float Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}
	}
}
