/*
 * A work station of the shop: ItemCode 0-4 (furnace, forge, handwork, magic, horse) in shop slot
 * ItemID. Its queue is column ItemCode*4+ItemID of AF.User.CraftList. While a worker stands here
 * it crafts row 0 over game time (column 15 of the gear row in seconds, shortened by the worker's
 * attribute, the station level, Quick Work (505) and the boss skill Fast Hands), puts the result
 * into storage (materials into AF.User.Material), gives the worker EXP and goes on with the next
 * row, or with the auto target
 * once the queue is empty. A finished item waits at craft_rate 1 while the storage is full, until
 * UI_shop.NewSpaceMadeInStorage starts the station again. The magic station enchants: its rows
 * are AF.User.Temp rows, and the enchanted item waits in Temp row (ItemCode-1)*4+ItemID. The horse
 * station only sends its worker on expeditions (SetAdvanture).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CraftControl : MonoBehaviour
{
	public int ItemCode;
	public int ItemID;
	public int StuffID;
	public GameObject stuff;
	public bool crafting;
	/// <summary>
	/// Auto-craft target gear id from CraftList row 10, -1 when none.
	/// </summary>
	public int Auto = -1;
	/// <summary>
	/// The item in progress: the queue's row 0, a gear id or (magic station) a Temp row.
	/// </summary>
	public int GearID;
	public float craft_rate;
	public GameObject LP;
	public GameObject bar;
	public GameObject bar1;
	public GameObject bar1_rate;
	public GameObject AdvSuccess;
	public GameObject AdvFailed;
	public CraftSkillImprove csi = new CraftSkillImprove();

	/// <summary>
	/// A click on the station opens the craft panel for it.
	/// </summary>
	public void OnMouseDown()
	{
		if (!AF.UI_s.CheckCurrentWindow()) { return; }
		CraftUIControl CUC = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>();
		CUC.CC = this;
		CUC.ItemCode = ItemCode;
		CUC.ItemID = ItemID;
		AF.UI_s.Craft_UI.SetActive(true);
		CUC.Reset();
	}

	public void StartWorking()
	{
		if (stuff == null || ItemCode == 4) { return; }
		StopWorking();
		CheckAuto();
		if (AF.User.CraftList[0][ItemCode * 4 + ItemID] == 0.ToString() && !PutAutoIntoCraft())
		{
			return;
		}
		crafting = true;
		GearID = int.Parse(AF.User.CraftList[0][ItemCode * 4 + ItemID]);
		if (ItemCode == 3)
		{
			GetComponent<MagicAnimator>().reset();
		}
		else
		{
			GetComponent<CraftTableAnimator>().reset();
		}
		StartCoroutine(Craft());
	}

	/// <summary>
	/// Stops the work (the worker leaves or is picked up); the progress stays for the next start.
	/// </summary>
	public void StopWorking()
	{
		if (ItemCode == 4) { return; }
		StopAllCoroutines();
		crafting = false;
		if (ItemCode == 3)
		{
			GetComponent<MagicAnimator>().close();
		}
		else
		{
			GetComponent<CraftTableAnimator>().close();
		}
	}

	public void CheckAuto()
	{
		if (ItemCode == 3 || AF.User.CraftList[10][ItemCode * 4 + ItemID] == 0.ToString())
		{
			Auto = -1;
		}
		else
		{
			Auto = int.Parse(AF.User.CraftList[10][ItemCode * 4 + ItemID]);
		}
	}

	/// <summary>
	/// Queues the auto target into the empty queue if auto-crafting is on and the money and
	/// materials are there, taking them as CraftUIControl.PutThingIntoCraftList does.
	/// </summary>
	bool PutAutoIntoCraft()
	{
		if (Auto < 0 || AF.User.CraftList[10][12] != 1.ToString()) { return false; }
		int cost = AF.fomula.CostCalculate(StuffID, Auto);
		if (AF.MC.getmoney() < cost || !AF.MC.CheckCraftAvialableAndReduceTheMaterial(Auto)) { return false; }
		AF.MC.setmoney(AF.MC.getmoney() - cost);
		AF.User.CraftList[0][ItemCode * 4 + ItemID] = Auto.ToString();
		return true;
	}

	/// <summary>
	/// Adds a gear id (or, at the magic station, the stored item at that Storage index with the
	/// element gear elementID, moved into a free Temp row from 12 on) to the first free queue row.
	/// </summary>
	public void PutNewThingsIntoCraft(int gearID, int elementID)
	{
		int thing = gearID;
		if (ItemCode == 3)
		{
			thing = 12;
			while (AF.User.Temp[thing] != null) { thing++; }
			List<string> temp = new List<string>(AF.User.Storage[gearID]);
			temp.Add(elementID.ToString());
			AF.User.Temp[thing] = temp;
			AF.UI_s.DeleteGearInStorage(gearID);
		}
		for (int i = 0; i < 10; i++)
		{
			if (AF.User.CraftList[i][ItemCode * 4 + ItemID] == 0.ToString())
			{
				AF.User.CraftList[i][ItemCode * 4 + ItemID] = thing.ToString();
				break;
			}
		}
		if (!crafting) { StartWorking(); }
	}

	IEnumerator Craft()
	{
		int made = ItemCode == 3 ? int.Parse(AF.User.Temp[GearID][10]) : GearID;
		float seconds = float.Parse(AF.Sys.Gear[made][15]);
		if (craft_rate < 1)
		{
			float time = seconds * 50 / (50 + Attribute()) / int.Parse(AF.User.ShopItem[ItemID][ItemCode]) / (1 + 0.2f * csi.Count(505))
				* (1 - 0.05f * (AF.User.bossskills[1] + 1));
			while (craft_rate < 1)
			{
				yield return new WaitForSeconds(0.5f);
				craft_rate += 0.5f / time;
			}
			craft_rate = 1;
			if (ItemCode == 3) { Enchant(); }
		}
		bool material = made < AF.GearCode[3] || (made >= AF.GearCode[11] && made < AF.GearCode[12]);
		// A finished item waits here while the storage is full.
		if (!material && AF.User.Storage.Count >= AF.User.storage)
		{
			AF.MC.CheckChestIsFull();
			StopWorking();
			yield break;
		}
		string name;
		if (material)
		{
			AF.User.Material[made]++;
			name = AF.Sys.Gear[made][1 + AF.LanguageSetting];
		}
		else
		{
			if (ItemCode == 3)
			{
				AF.User.Storage.Add(AF.User.Temp[(ItemCode - 1) * 4 + ItemID].GetRange(0, 10));
				AF.User.Temp[(ItemCode - 1) * 4 + ItemID] = null;
				AF.User.Temp[GearID] = null;
			}
			else
			{
				AF.User.Storage.Add(NewGear(made));
			}
			GearClass g = new GearClass();
			AF.UI_s.PutStorageToGear(AF.User.Storage.Count - 1, ref g);
			name = AF.fomula.GearNameGenerater(g);
		}
		for (int i = 0; i < 9; i++)
		{
			AF.User.CraftList[i][ItemCode * 4 + ItemID] = AF.User.CraftList[i + 1][ItemCode * 4 + ItemID];
		}
		AF.User.CraftList[9][ItemCode * 4 + ItemID] = 0.ToString();
		craft_rate = 0;
		AF.MC.RenewInfo(AF.User.Stuff[StuffID][0] + ": " + name);
		AF.ach.SetStatCraft(1);
		AF.MC.CheckChestIsFull();
		GetEXP((int)(seconds * (1 + 0.1f * (AF.User.bossskills[3] + 1))), false);
		CraftUIControl CUC = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>();
		if (AF.UI_s.Craft_UI.activeSelf && CUC.CC == this) { CUC.DisplayCraftingGears(); }
		StartWorking();
	}

	/// <summary>
	/// The attribute this station trains and crafts with: 4 at the furnace, else ItemCode.
	/// </summary>
	int Attribute()
	{
		int a = ItemCode == 0 ? 4 : ItemCode;
		return int.Parse(AF.User.Stuff[StuffID][1 + a * 2]);
	}

	/// <summary>
	/// 0 to 1: chance, raised by the worker's attribute and Careful Work (506).
	/// </summary>
	float Quality()
	{
		return Mathf.Min(1, Random.Range(0f, 1f) + Attribute() / 200f + 0.1f * csi.Count(506));
	}

	/// <summary>
	/// A value v of a gear row raised by the quality q as the random requests measure it:
	/// v + v*(1-v/1000)*q.
	/// </summary>
	static int Improve(string column, float q)
	{
		int v = int.Parse(column);
		return v + (int)(v * (1 - v / 1000f) * q);
	}

	/// <summary>
	/// A storage row for new gear: ATK and MATK rise from the gear's columns 9 and 10 with the
	/// quality; bonus gear keeps its attribute (column 12) in place of ATKmin. The title and the
	/// price follow the quality.
	/// </summary>
	List<string> NewGear(int gearID)
	{
		float q = Quality();
		int atk = Improve(AF.Sys.Gear[gearID][9], q);
		int matk = Improve(AF.Sys.Gear[gearID][10], q);
		bool bonus = (gearID >= AF.GearCode[10] && gearID < AF.GearCode[11]) || (gearID >= 801 && gearID < 850);
		return new List<string>(new string[] {
			gearID.ToString(), ((int)(q * 4)).ToString(), 0.ToString(),
			bonus ? AF.Sys.Gear[gearID][12] : ((int)(atk * 0.8f)).ToString(), atk.ToString(),
			0.ToString(), bonus ? 0.ToString() : ((int)(matk * 0.8f)).ToString(), matk.ToString(),
			StuffID.ToString(), ((int)(int.Parse(AF.Sys.Gear[gearID][14]) * (1 + q))).ToString() });
	}

	/// <summary>
	/// Puts the element of the queued Temp row on its item (magic = element + 1), with a title, and
	/// MATK from the element's column 10, by quality and the element's price added, into the
	/// station's finished Temp row.
	/// </summary>
	void Enchant()
	{
		List<string> done = new List<string>(AF.User.Temp[GearID]);
		int element = int.Parse(done[10]);
		done[5] = ((element - AF.GearCode[13]) % 6 + 1).ToString();
		float q = Quality();
		int matk = Improve(AF.Sys.Gear[element][10], q);
		done[2] = ((int)(q * 4)).ToString();
		done[6] = (int.Parse(done[6]) + (int)(matk * 0.8f)).ToString();
		done[7] = (int.Parse(done[7]) + matk).ToString();
		done[9] = (int.Parse(done[9]) + int.Parse(AF.Sys.Gear[element][14])).ToString();
		AF.User.Temp[(ItemCode - 1) * 4 + ItemID] = done;
	}

	/// <summary>
	/// The worker gains EXP in this station's attribute, and with skills 501-504 in STR, DEX, INT
	/// or LUK too; EXP not already shared is passed on to the stations the worker's skills reach.
	/// </summary>
	public void GetEXP(int exp, bool shared)
	{
		if (stuff == null) { return; }
		List<int> skills = AF.StuffDB.StuffSkills(StuffID);
		Grow(ItemCode == 0 ? 4 : ItemCode, exp);
		int[] trained = new int[] { 1, 2, 3, 5 };
		for (int i = 0; i < 4; i++)
		{
			if (skills.Contains(501 + i)) { Grow(trained[i], exp); }
		}
		if (!shared)
		{
			AF.MC.ShareCraftEXP(this, exp, skills);
		}
	}

	/// <summary>
	/// Adds EXP to attribute a (Stuff columns 1+2a, 2+2a); a full bar (fomula.Exp) is one level.
	/// </summary>
	void Grow(int a, int exp)
	{
		List<string> s = AF.User.Stuff[StuffID];
		int level = int.Parse(s[1 + a * 2]);
		int EXP = int.Parse(s[2 + a * 2]) + exp;
		if (EXP >= AF.fomula.Exp(level))
		{
			EXP -= AF.fomula.Exp(level);
			level++;
		}
		s[1 + a * 2] = level.ToString();
		s[2 + a * 2] = EXP.ToString();
	}

	/// <summary>
	/// Sends the worker of the horse station on the expedition of that Advanture row.
	/// </summary>
	public void SetAdvanture(int AdvID)
	{
		crafting = true;
		GetComponent<AdvantureControl>().AdvID = AdvID;
		GetComponent<AdvantureControl>().Reset();
	}
}
