using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// A text label: its text, its colour and, as the colour's alpha, its transparency.
	/// </summary>
	public class ZZGUIModifierLabel : MonoBehaviour
	{
		private string text;
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		private Color color = Color.white;
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public float Alpha
		{
			get { return color.a; }
			set { color.a = value; }
		}
	}
}
