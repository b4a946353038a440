// Stand-in for 2D Toolkit's display components (tk2dSprite, tk2dTextMesh, tk2dSpriteAnimator): they hold what is set, nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string spriteName { get; private set; }

	public Color color { get; set; } = Color.white;

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";

	public Color color { get; set; } = Color.white;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public void Play(string name)
	{
	}
}
