/*
 * The shop scene's UI hub: the panels, texts and buttons other scripts reach through AF.UI_s, the
 * tutorial highlights, and the moves of gear between storage (AF.User.Storage), the staff's
 * equipment (AF.User.Onuse, five slots a worker) and the magic station (AF.User.Temp). Gear in the
 * two hand slots must suit the worker's skills (the same rules as SwitchGearButton's modes): what
 * no longer does goes back to storage, and a change that would need a full storage is refused.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_shop : MonoBehaviour
{
	public GameObject Adv_UI;
	public GameObject Craft_UI;
	public GameObject Craft_stuff;
	public GameObject Craft_gear;
	public GameObject Craft_Advanture;
	public GameObject Gear_result;
	public GameObject Storage;
	public GameObject Stuff_detail;
	public GameObject Stuff_Overview;
	public GameObject Skill_UI;
	public GameObject Tutor_UI;
	public GameObject ShopItemUpgrade;
	public GameObject ShopItemGenerator;
	public GameObject ShopUpgradeUI;
	public GameObject Shop_new;
	public GameObject Stuff_new;
	public GameObject Book_new;
	public GameObject Save;
	public GameObject button_move;
	public GameObject line_prefab;
	public List<GameObject> lines;
	public List<GameObject> ShopItemButtons;
	/// <summary>
	/// One highlight for each tutorial step; tutorial(step) shows that one only, and a step past
	/// the list hides them all.
	/// </summary>
	public List<GameObject> Tutorials;
	public Text money;
	public Text Info;
	public int petID;

	public void tutorial(int step)
	{
		for (int i = 0; i < Tutorials.Count; i++)
		{
			Tutorials[i].SetActive(i == step);
		}
	}

	/// <summary>
	/// button_move switches dragging the staff with the left button on and off.
	/// </summary>
	public void MoveStuff()
	{
		AF.Dragable = !AF.Dragable;
	}

	/// <summary>
	/// True while no panel that covers the shop is open.
	/// </summary>
	public bool CheckCurrentWindow()
	{
		return !Craft_UI.activeSelf && !Storage.activeSelf && !Gear_result.activeSelf && !Stuff_detail.activeSelf && !Stuff_Overview.activeSelf
			&& !Skill_UI.activeSelf && !ShopUpgradeUI.activeSelf && !ShopItemUpgrade.activeSelf;
	}

	/// <summary>
	/// Stations holding a finished item for want of storage space go on.
	/// </summary>
	public void NewSpaceMadeInStorage()
	{
		foreach (GameObject table in GameObject.FindGameObjectsWithTag("CraftItem"))
		{
			CraftControl CC = table.GetComponent<CraftControl>();
			if (!CC.crafting && CC.craft_rate >= 1) { CC.StartWorking(); }
		}
	}

	public void DeleteGearInStorage(int storageIndex)
	{
		AF.User.Storage.RemoveAt(storageIndex);
		NewSpaceMadeInStorage();
		AF.MC.CheckChestIsFull();
	}

	/// <summary>
	/// The stored item goes to that slot; what the slot held takes its place in storage.
	/// </summary>
	public void EquipGear(int stuffID, int storageIndex, int gearPosition)
	{
		List<string> gear = AF.User.Storage[storageIndex];
		AF.User.Storage.RemoveAt(storageIndex);
		if (AF.User.Onuse[stuffID * 5 + gearPosition] != null)
		{
			AF.User.Storage.Insert(storageIndex, AF.User.Onuse[stuffID * 5 + gearPosition]);
		}
		AF.User.Onuse[stuffID * 5 + gearPosition] = gear;
		if (AF.User.tutorial == 7) { AF.User.tutorial = 8; }
		NewSpaceMadeInStorage();
		AF.MC.CheckChestIsFull();
	}

	public bool UnEquipGear(int stuffID, int slot)
	{
		if (AF.User.Onuse[stuffID * 5 + slot] == null) { return true; }
		if (AF.User.Storage.Count >= AF.User.storage)
		{
			AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(359), AF.MC.GetString(18));
			return false;
		}
		AF.User.Storage.Add(AF.User.Onuse[stuffID * 5 + slot]);
		AF.User.Onuse[stuffID * 5 + slot] = null;
		AF.MC.CheckChestIsFull();
		return true;
	}

	public bool UnEquipSkill(int skillSlot, int stuffID)
	{
		string skill = AF.User.Stuff[stuffID][13 + skillSlot];
		AF.User.Stuff[stuffID][13 + skillSlot] = 999.ToString();
		if (!CheckSkills(stuffID))
		{
			AF.User.Stuff[stuffID][13 + skillSlot] = skill;
			return false;
		}
		return true;
	}

	public bool CheckSkills(int stuffID)
	{
		for (int slot = 0; slot < 2; slot++)
		{
			List<string> gear = AF.User.Onuse[stuffID * 5 + slot];
			if (gear != null && !GearSuitsSkills(stuffID, slot, int.Parse(gear[0])) && !UnEquipGear(stuffID, slot)) { return false; }
		}
		return true;
	}

	/// <summary>
	/// Hand 0 takes weapons; with skill GearCode[8]+3 only one-handed ones, with +4 armour too.
	/// Hand 1 takes armour; with +1 one-handed weapons too, with +1 and +2 any weapon, with +3
	/// nothing.
	/// </summary>
	bool GearSuitsSkills(int stuffID, int slot, int gearID)
	{
		List<int> skills = AF.StuffDB.StuffSkills(stuffID);
		bool weapon = gearID >= AF.GearCode[3] && gearID < AF.GearCode[7];
		bool armour = gearID >= AF.GearCode[7] && gearID < AF.GearCode[8];
		bool oneHand = weapon && AF.Sys.Gear[gearID][16] == 1.ToString();
		if (slot == 0)
		{
			if (skills.Contains(AF.GearCode[8] + 3)) { return oneHand; }
			if (skills.Contains(AF.GearCode[8] + 4)) { return weapon || armour; }
			return weapon;
		}
		if (skills.Contains(AF.GearCode[8] + 3)) { return false; }
		if (skills.Contains(AF.GearCode[8] + 1)) { return skills.Contains(AF.GearCode[8] + 2) ? weapon || armour : armour || oneHand; }
		return armour;
	}

	/// <summary>
	/// The skills that the worker's equipped gear teaches (gear column 13).
	/// </summary>
	public List<int> StuffEquipmentSkill(int stuffID)
	{
		List<int> skills = new List<int>();
		for (int j = 0; j < 5; j++)
		{
			if (AF.User.Onuse[stuffID * 5 + j] != null)
			{
				skills.Add(int.Parse(AF.Sys.Gear[int.Parse(AF.User.Onuse[stuffID * 5 + j][0])][13]));
			}
		}
		return skills;
	}

	public void PutStorageToGear(int storageIndex, ref GearClass g)
	{
		PutRowToGear(AF.User.Storage[storageIndex], ref g);
	}

	public void PutOnuseToGear(int onuseIndex, ref GearClass g)
	{
		PutRowToGear(AF.User.Onuse[onuseIndex], ref g);
	}

	public void PutTempInGear(ref GearClass g, int tempRow)
	{
		PutRowToGear(AF.User.Temp[tempRow], ref g);
	}

	void PutRowToGear(List<string> row, ref GearClass g)
	{
		g.gearID = int.Parse(row[0]);
		g.ATKname = int.Parse(row[1]);
		g.MATKname = int.Parse(row[2]);
		g.ATKmin = int.Parse(row[3]);
		g.ATKmax = int.Parse(row[4]);
		g.magic = int.Parse(row[5]);
		g.mATK_min = int.Parse(row[6]);
		g.mATK_max = int.Parse(row[7]);
		g.crafter = int.Parse(row[8]);
		g.price = int.Parse(row[9]);
	}

	/// <summary>
	/// An item taken back from the magic station's queue returns to storage as it was.
	/// </summary>
	public void PutTempInStorageMagic(int tempRow)
	{
		AF.User.Storage.Add(AF.User.Temp[tempRow].GetRange(0, 10));
		AF.User.Temp[tempRow] = null;
		AF.MC.CheckChestIsFull();
	}
}
