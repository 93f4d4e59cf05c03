// Stand-in for EZ GUI's PackedSprite: a sprite that keeps its size (nothing is drawn).
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public float width;
	public float height;
}
