// Stand-in for EZ GUI's SpriteText: a text label that keeps its text, colour and size (nothing is drawn).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float maxWidth;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public float BaseHeight
	{
		get { return characterSize; }
	}

	// Stand-in: each character is as wide as a line is high.
	public float GetWidth(string str)
	{
		return str.Length * characterSize;
	}
}
