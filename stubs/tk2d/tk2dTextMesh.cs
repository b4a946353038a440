// Stand-in for 2D Toolkit's text mesh (tk2dTextMesh): it holds what is set, nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
}
