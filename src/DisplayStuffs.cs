/*
 * Lists the hired staff (not the boss) in the staff overview, one StuffBrief row each, made from
 * the prefab. Tab 0 keeps them in ID order; tabs 1 to 4 put the highest STR, DEX, INT or VIT
 * first. Each row's StuffBriefClass is read from AF.User: the name, the four stats and the station
 * the worker is on. ResetExist reads the shown rows again after a worker was sent to work or
 * called back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DisplayStuffs : MonoBehaviour {
	public GameObject prefab;
	public List<GameObject> Stuffs;

	public void Display(int tab){
		foreach (GameObject s in Stuffs) {
			Destroy(s);
		}
		Stuffs = new List<GameObject>();
		List<StuffBriefClass> SBCs = new List<StuffBriefClass>();
		for (int i = 0; i < AF.User.Stuff.Length; i++) {
			if (AF.User.Stuff[i] != null && i != AF.User.BossID) {
				StuffBriefClass SBC = new StuffBriefClass();
				SBC.StuffID = i;
				ReadStuff(SBC);
				SBCs.Add(SBC);
			}
		}
		switch (tab) {
		case 1:
			SBCs = SBCs.OrderByDescending(x => x.STR).ToList();
			break;
		case 2:
			SBCs = SBCs.OrderByDescending(x => x.DEX).ToList();
			break;
		case 3:
			SBCs = SBCs.OrderByDescending(x => x.INT).ToList();
			break;
		case 4:
			SBCs = SBCs.OrderByDescending(x => x.VIT).ToList();
			break;
		}
		for (int i = 0; i < SBCs.Count; i++) {
			GameObject b = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			Stuffs.Add(b);
			b.transform.SetParent(transform);
			b.transform.position = new Vector3(0, 100 - 50 * i, 0);
			b.GetComponent<StuffBrief>().SBC = SBCs[i];
			b.GetComponent<StuffBrief>().Reset();
		}
	}

	public void ResetExist(){
		foreach (GameObject s in Stuffs) {
			ReadStuff(s.GetComponent<StuffBrief>().SBC);
			s.GetComponent<StuffBrief>().Reset();
		}
	}

	/// <summary>
	/// The stats are attributes 1 to 4 (Stuff columns 3, 5, 7 and 9); the job is the first ShopItem
	/// slot whose worker column (6 + ItemCode) holds this ID.
	/// </summary>
	void ReadStuff(StuffBriefClass SBC){
		List<string> stuff = AF.User.Stuff[SBC.StuffID];
		SBC.Name = stuff[0];
		SBC.STR = int.Parse(stuff[3]);
		SBC.DEX = int.Parse(stuff[5]);
		SBC.INT = int.Parse(stuff[7]);
		SBC.VIT = int.Parse(stuff[9]);
		SBC.Work = false;
		SBC.ItemCode = -1;
		SBC.ItemID = 0;
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < 5; j++) {
				if (!SBC.Work && AF.User.ShopItem[i] != null && AF.User.ShopItem[i][6 + j] == SBC.StuffID.ToString()) {
					SBC.Work = true;
					SBC.ItemID = i;
					SBC.ItemCode = j;
				}
			}
		}
	}
}
