/*
 * A rock or tree on the expedition walk. Each act shows its next stage; the last sprite is the
 * broken rock or the felled tree.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineAndTree : MonoBehaviour
{
	public List<Sprite> Sprites;
	int stage;

	void Start()
	{
		GetComponent<SpriteRenderer>().sprite = Sprites[0];
	}

	public void act()
	{
		if (stage < Sprites.Count - 1) {
			stage++;
			GetComponent<SpriteRenderer>().sprite = Sprites[stage];
		}
	}
}
