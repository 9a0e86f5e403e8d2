/*
 * Outline effect of a sprite: while enabled, the renderer's outline is drawn in color (0-1
 * channels; callers pass AF.MagicColor / 255 for an element).
 */
using UnityEngine;

public class SpriteOutline : MonoBehaviour
{
	public Color color = Color.white;
}
