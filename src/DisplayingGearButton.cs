/*
 * One cell of the storage grid (DisplayStorage): the item's sprite, its storage index (or material
 * id in mode 8) and its place in the grid. A click shows that item in the result panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayingGearButton : MonoBehaviour
{
	public GameObject Child;
	public Image MyImage;
	public int GearID;
	public int buttonID;
	public DisplayStorage DS;
	public GameObject Auto;
	public GameObject Highlight;

	public void Onclick()
	{
		DS.DisplayHighlight(buttonID);
	}
}
