// Stand-in for 2D Toolkit's text mesh: it keeps the text and colour that the scripts set; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}
