using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// A sprite as the views see it: the name of the image shown and its tint. The art is not
	/// here, so both are only held.
	/// </summary>
	public class ZZGUIModifierSprite : MonoBehaviour
	{
		private string spriteName;
		public string SpriteName
		{
			get { return spriteName; }
			set { spriteName = value; }
		}

		private Color color = Color.white;
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}
	}
}
