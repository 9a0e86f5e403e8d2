/*
 * A queued item in the craft panel (queue row MyID, set in the scene): a click takes it back out of
 * the station's queue, returning its materials.
 */
using UnityEngine;

public class CraftingGearOnclick : MonoBehaviour
{
	public int GearID;
	public int MyID;

	public void Onclick()
	{
		AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().TakeThingsFromCraftList(GearID, MyID);
	}
}
