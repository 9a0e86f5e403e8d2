/*
 * The expedition page: one lane per shop slot (ItemID 0-3), where the AdvantureControl of that
 * slot's horse station plays its run. The lane's button pulls the hero out while the run goes on,
 * and once it is over (actAvailable) ends it: a run not lost brings its loot into the materials,
 * the points it earned (JP) train the skills the hero's gear teaches, the lane is closed and the
 * hero goes back to its station. In auto mode a finished run ends by itself (AutoEnd) and the
 * same expedition starts again while the money lasts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_advanture : MonoBehaviour
{
	public GameObject[] AdvantureBase;
	public GameObject[] Advanture;
	public GameObject[] BGsLocator;
	public GameObject[] ItemLocator;
	public GameObject[] WinsLight;
	public GameObject[] LoseLight;
	public GameObject[] HPbar0;
	public GameObject[] HPbar1;
	public Text[] Info;
	public Text[] Mission_text;
	public Text[] Button_text;
	public bool[] win;
	public bool[] actAvailable;
	public bool[] AutoEnd;
	public int[] boss;
	public int[] AutoCode;
	public AdvantureControl[] ACs;

	void Update()
	{
		for (int i = 0; i < AutoEnd.Length; i++) {
			if (AutoEnd[i]) {
				AutoEnd[i] = false;
				CraftControl cc = ACs[i].GetComponent<CraftControl>();
				ButtonClicked(i);
				int cost = AF.fomula.CostCalculate(cc.StuffID, 0);
				if (AF.MC.AdvantureAuto && AF.MC.getmoney() >= cost) {
					AF.MC.setmoney(AF.MC.getmoney() - cost);
					cc.SetAdvanture(AutoCode[i]);
				}
			}
		}
	}

	public void ButtonClicked(int itemID)
	{
		AdvantureControl ac = ACs[itemID];
		if (!actAvailable[itemID]) {
			ac.pullout = true;
			return;
		}
		actAvailable[itemID] = false;
		if (win[itemID]) {
			foreach (int item in ac.Inventory) {
				AF.User.Material[item] += 1;
			}
		}
		foreach (int skill in AF.UI_s.StuffEquipmentSkill(ac.stuffID)) {
			if (AF.User.StuffSkill[skill] == null) {
				List<string> row = new List<string>();
				for (int i = 0; i <= 57; i++) {
					row.Add(0.ToString());
				}
				AF.User.StuffSkill[skill] = row;
			}
			int exp = int.Parse(AF.User.StuffSkill[skill][ac.stuffID]);
			if (exp == 999)
				continue;
			exp += ac.JP;
			if (exp >= AF.Sys.ReadInt("Skill", "exp", skill))
				exp = 999;
			AF.User.StuffSkill[skill][ac.stuffID] = exp.ToString();
		}
		ac.close();
		Advanture[itemID].SetActive(false);
		ac.GetComponent<CraftControl>().stuff.GetComponent<StuffDrag>().LocateStuff(ac.gameObject);
	}

	/// <summary>
	/// Turns between the shop and this page: effects are drawn and the adventure music plays only
	/// while the page is shown.
	/// </summary>
	public void SwitchPage()
	{
		AF.OnAdvanturePage = !AF.OnAdvanturePage;
		AF.AC.ResetAudio();
	}
}
