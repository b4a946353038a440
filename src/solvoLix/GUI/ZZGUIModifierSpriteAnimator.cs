using UnityEngine;

namespace solvoLix.GUI
{
	/// <summary>
	/// Plays named sprite animation clips.
	/// </summary>
	public class ZZGUIModifierSpriteAnimator : MonoBehaviour
	{
		/// <summary>
		/// The clips are art, which is not here, so playing one shows nothing.
		/// </summary>
		public void Play(string _clipName)
		{
		}
	}
}
