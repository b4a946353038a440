// Stand-in for the Easy Font asset's EasyFontTextMesh: holds its text, nothing is drawn.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text { get; set; } = "";
}
