/*
 * A storage chest in the shop. A click opens it and the storage list in sell mode; CraftResult.Close
 * closes it again. Full is the "storage full" marker that MainControl.CheckChestIsFull switches.
 */
using UnityEngine;

public class ChestOnclick : MonoBehaviour
{
	public bool Opend;
	public GameObject Full;

	public void OnMouseDown()
	{
		if (!AF.UI_s.CheckCurrentWindow()) { return; }
		Opend = true;
		AF.UI_s.Gear_result.SetActive(true);
		AF.UI_s.Storage.SetActive(true);
		AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Mode = 0;
		AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Display(0);
	}

	public void Close()
	{
		Opend = false;
	}
}
