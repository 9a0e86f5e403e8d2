/*
 * A chest on the expedition walk; act opens it.
 */
using UnityEngine;

public class Chest_Adv : MonoBehaviour
{
	public Sprite Opened;

	public void act()
	{
		GetComponent<SpriteRenderer>().sprite = Opened;
	}
}
