/*
 * Fills one worker's row in the staff list and lets the player send that worker to a job or call
 * them back. Reset copies the portrait, name, four stats and current job out of the shared
 * StuffBriefClass record and colours the stats that the job uses. workButton changes that same
 * record through AF.MC, then redraws the craft tables and the staff list, so the record and the
 * `working` and `itemCode` fields must change together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StuffBrief: MonoBehaviour {
	public int StuffID;
	public Image stuffSprite;
	public List<Text> StuffDetail;
	public StuffBriefClass SBC;
	public Button B_detail;
	public bool working=false;
	public int itemCode;
	
	public void Reset(){
		StuffID=SBC.StuffID;
		stuffSprite.sprite= AF.item.Character[StuffID];
		StuffDetail[0].text=AF.User.Stuff[StuffID][0];
		if(AF.LanguageSetting==0){
			StuffDetail[0].fontSize=12;
		}
		else{
			StuffDetail[0].fontSize=14;
		}
		B_detail.GetComponentInChildren<Text>().text=AF.MC.GetString(22);
		StuffDetail[1].text=SBC.STR.ToString();
		StuffDetail[2].text=SBC.DEX.ToString();
		StuffDetail[3].text=SBC.INT.ToString();
		StuffDetail[4].text=SBC.VIT.ToString();
		StuffDetail[1].color=Color.white;
		StuffDetail[2].color=Color.white;
		StuffDetail[3].color=Color.white;
		StuffDetail[4].color=Color.white;
		StuffDetail[5].text=AF.MC.GetString(92);
		StuffDetail[6].text=AF.MC.GetString(189);
		if(SBC.Work){
			working=true;
			itemCode=SBC.ItemCode;
			// The row index comes from the job and the level stored for it in the shop data, and
			// the column picks the language. For example, itemCode 2 with a shop entry of "3"
			// gives row 1101+8+3-1=1111.
			StuffDetail[5].text=AF.Sys.Gear[1101+itemCode*4+int.Parse( AF.User.ShopItem[SBC.ItemID][itemCode])-1][1+AF.LanguageSetting];
			if(AF.LanguageSetting==0){
				StuffDetail[5].fontSize=12;
			}
			else{
				StuffDetail[5].fontSize=14;
			}
			StuffDetail[6].text=AF.MC.GetString(188);
			// Job 0 highlights VIT (index 4) and job 4 turns all four stats yellow. Jobs 1 to 3
			// highlight StuffDetail[itemCode], which is STR, DEX or INT.
			switch(itemCode){
			case 0:
				StuffDetail[4].color=Color.green;
				break;
			case 4:
				for (int j=1; j<= 4; j++) {
					StuffDetail[j].color=Color.yellow;
				}
				break;
			default:
				StuffDetail[itemCode].color=Color.green;
				break;
			}
		}
	}
	
	public void ShowStuffDetail(){
		AF.UI_s.Stuff_detail.SetActive(true);
		AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID=StuffID;
		AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
	}
	
	public void workButton(){
		int i=AF.User.tutorial;
		// While the tutorial is on steps 7 to 9, the button does nothing until the tutorial panel
		// has been closed by hand.
		if(i==7 || i ==8 || i==9){
			if(!AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose){
				return;
			}
		}
		if(working){
			// A worker on job 4 can't be recalled while any "hay"-tagged craft station is still
			// crafting with this worker.
			if(itemCode==4){
				GameObject[] hays=GameObject.FindGameObjectsWithTag("hay");
				foreach(GameObject hay in hays){
					if(hay.GetComponent<CraftControl>().crafting){
						if(hay.GetComponent<CraftControl>().StuffID==StuffID){
							return;
						}
					}
				}
			}
			AF.MC.RedrawStuffFromWork(StuffID);
			SBC.Work=false;
			SBC.ItemCode=-1;
			SBC.ItemID=0;
			working=false;
		}
		else{
			int ItemCode=-1,ItemID=0;
			// PutStuffIntoGame returns the job through the ref arguments. If ItemCode comes back
			// as -1, nothing was assigned and the record stays unchanged.
			AF.MC.PutStuffIntoGame(StuffID,ref ItemCode,ref ItemID);
			if(ItemCode!=-1){
				SBC.Work=true;
				SBC.ItemCode=ItemCode;
				SBC.ItemID=ItemID;
				working=true;
			}
		}
		AF.MC.ResetCraftTables();
		AF.UI_s.Stuff_Overview.GetComponent<StuffOverview>().DS.ResetExist();
	}
	
}

public class StuffBriefClass {
	public int StuffID;
	public string Name;
	public int STR;	public int DEX;	public int INT;	public int VIT;
	public bool Work=false;
	/// <summary>
	/// An ItemCode of -1 together with Work false means the worker has no job.
	/// </summary>
	public int ItemID;	public int ItemCode=-1;
}
