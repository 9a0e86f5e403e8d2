/*
 * The mission board. Reset(buttonID) lists one tab: tab 0 the missions that are open (state 1 in
 * AF.User.Mission), tab 1 the two random delivery requests (-1 and -2). Each row is a Mission made
 * from the prefab. For a table mission the board first reads its `required` column to tell whether
 * it can be delivered and, for goods, materials and kills, how many are at hand against how many
 * are asked. Close hides the board.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MissionDisplay : MonoBehaviour {
	public GameObject prefab;
	public List<GameObject> Missions;
	public List<Button> btns;
	public int CurrentButtonID;

	public void Reset(int buttonID){
		CurrentButtonID = buttonID;
		foreach (Button b in btns) {
			b.interactable = true;
		}
		btns[buttonID].interactable = false;
		foreach (GameObject m in Missions) {
			Destroy(m);
		}
		Missions = new List<GameObject>();
		List<int> IDs = new List<int>();
		if (buttonID == 0) {
			for (int i = 0; i < AF.User.Mission.Length; i++) {
				if (AF.User.Mission[i] == 1) {
					IDs.Add(i);
				}
			}
		} else {
			IDs.Add(-1);
			IDs.Add(-2);
		}
		for (int i = 0; i < IDs.Count; i++) {
			GameObject m = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			Missions.Add(m);
			m.transform.SetParent(transform);
			m.transform.position = new Vector3(0, 120 - 80 * i, 0);
			MissionClass MC = new MissionClass();
			MC.MissionID = IDs[i];
			if (IDs[i] >= 0) {
				CheckRequired(MC);
			}
			m.GetComponent<Mission>().Reset(MC, this);
		}
	}

	public void Close(){
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Z and S ask for nothing, C for money; G, K and W count materials, kills of the enemy over all
	/// staff, or stored gear that passes the M, A and I filters (mission 1 ignores the filters, as
	/// ReceiveMissionReword does). The amount is the N entry, 1 when there is none.
	/// </summary>
	void CheckRequired(MissionClass MC){
		string[] req = AF.Sys.ReadString("Mission", "required", MC.MissionID).Split('@');
		MC.Available = true;
		MC.displayNumber = false;
		if (req[0][0] == 'Z' || req[0][0] == 'S') {
			return;
		}
		int id = int.Parse(req[0].Remove(0, 1));
		if (req[0][0] == 'C') {
			MC.Available = AF.MC.getmoney() >= id;
			return;
		}
		int need = 1;
		if (req.Length > 1) {
			need = int.Parse(req[1].Remove(0, 1));
		}
		int have = 0;
		if (req[0][0] == 'G') {
			have = AF.User.Material[id];
		} else if (req[0][0] == 'K') {
			if (AF.User.StuffEnemy[id] != null) {
				foreach (string kills in AF.User.StuffEnemy[id]) {
					have += int.Parse(kills);
				}
			}
		} else if (req[0][0] == 'W') {
			foreach (List<string> gear in AF.User.Storage) {
				if (int.Parse(gear[0]) == id && (MC.MissionID == 1 || Fits(gear, req))) {
					have++;
				}
			}
		}
		MC.Available = have >= need;
		MC.displayNumber = true;
		MC.ExistNumber = have.ToString();
		MC.RequiredNumber = need.ToString();
	}

	bool Fits(List<string> gear, string[] req){
		for (int i = 2; i < req.Length; i++) {
			int v = int.Parse(req[i].Remove(0, 1));
			if (req[i][0] == 'M' && int.Parse(gear[5]) != v) {
				return false;
			}
			if (req[i][0] == 'A' && int.Parse(gear[4]) < v) {
				return false;
			}
			if (req[i][0] == 'I' && int.Parse(gear[7]) < v) {
				return false;
			}
		}
		return true;
	}
}
