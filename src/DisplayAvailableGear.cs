/*
 * The recipe list of the craft panel: for one gear band (AF.GearCode index) it shows the unlocked
 * gear that the open station makes, greyed while materials are missing and marked when it is the
 * station's auto target. At the magic station it lists the stored items of that band instead.
 * A click shows the entry in the panel (CraftUIControl.DisplayGear).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DisplayAvailableGear : MonoBehaviour
{
	public List<Image> Gears;
	public List<GameObject> Autos;
	/// <summary>
	/// Gear id of each shown entry, or its Storage index at the magic station.
	/// </summary>
	List<int> Displaying = new List<int>();

	public void Display(int gearCode)
	{
		CraftUIControl CUC = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>();
		Displaying = new List<int>();
		if (CUC.ItemCode == 3)
		{
			for (int i = 0; i < AF.User.Storage.Count; i++)
			{
				int id = int.Parse(AF.User.Storage[i][0]);
				if (id >= AF.GearCode[gearCode] && id < AF.GearCode[gearCode + 1]) { Displaying.Add(i); }
			}
		}
		else
		{
			for (int id = AF.GearCode[gearCode]; id < AF.GearCode[gearCode + 1]; id++)
			{
				if (AF.User.CraftAvailable[id] && AF.Sys.Gear[id][0] == CUC.ItemCode.ToString()) { Displaying.Add(id); }
			}
		}
		for (int k = 0; k < Gears.Count; k++)
		{
			Gears[k].gameObject.SetActive(k < Displaying.Count);
			Autos[k].SetActive(false);
			if (k >= Displaying.Count) { continue; }
			if (CUC.ItemCode == 3)
			{
				Gears[k].sprite = AF.item.GearList[int.Parse(AF.User.Storage[Displaying[k]][0])];
			}
			else
			{
				Gears[k].sprite = AF.item.GearList[Displaying[k]];
				Autos[k].SetActive(CUC.CC.Auto == Displaying[k]);
			}
		}
		ResetButtonsColor();
	}

	/// <summary>
	/// Greys the recipes whose materials are short (MainControl.CheckCraftAvailable).
	/// </summary>
	public void ResetButtonsColor()
	{
		bool[] available = new bool[Displaying.Count];
		if (AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode == 3)
		{
			for (int k = 0; k < available.Length; k++) { available[k] = true; }
		}
		else
		{
			available = AF.MC.CheckCraftAvailable(Displaying);
		}
		for (int k = 0; k < available.Length && k < Gears.Count; k++)
		{
			Gears[k].color = available[k] ? Color.white : Color.gray;
		}
	}

	public void Click(int k)
	{
		AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayGear(Displaying[k]);
	}
}
