/*
 * Tags a game object with a public integer ID.
 */
using UnityEngine;

public class FoodID : MonoBehaviour {
	public int ID ;
}
