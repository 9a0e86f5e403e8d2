/*
 * A background tile of the expedition that changes its own look, showing its sprites in turn
 * every Interval seconds, until the run closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGself_change : MonoBehaviour
{
	public List<Sprite> Sprites;
	public float Interval;
	float t;
	int i;

	void Update()
	{
		if (Sprites.Count < 2)
			return;
		t += Time.deltaTime;
		if (t >= Interval) {
			t = 0;
			i = (i + 1) % Sprites.Count;
			GetComponent<SpriteRenderer>().sprite = Sprites[i];
		}
	}

	public void Close()
	{
		enabled = false;
	}
}
