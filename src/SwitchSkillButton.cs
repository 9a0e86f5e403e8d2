/*
 * Handles one skill slot (SkillPosition) of the worker shown in the detail panel. It opens the
 * skill picker, removes the skill and refreshes the panel, or shows the skill's details with
 * experience in a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchSkillButton: MonoBehaviour {
	public int SkillPosition;
	public void Click(){
		// The picker's fields must all be set before Reset, because Reset draws from them.
		AF.UI_s.Skill_UI.SetActive(true);
		AF.UI_s.Skill_UI.GetComponent<UI_Skill>().enemy=false;
		AF.UI_s.Skill_UI.GetComponent<UI_Skill>().StuffID=AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID;
		AF.UI_s.Skill_UI.GetComponent<UI_Skill>().SkillPo=SkillPosition;
		AF.UI_s.Skill_UI.GetComponent<UI_Skill>().Reset();
	}

	public void TakeOffSkill(){
		int stuffID=AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID;
		AF.UI_s.GetComponent<UI_shop>().UnEquipSkill(SkillPosition,stuffID);
		AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
	}
	
	public void ShowSkillInfo(){
		int stuffID=AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID;
		// The skill ID is read from entry 13+SkillPosition of the worker record, and "999" means
		// the slot is empty.
		if( AF.User.Stuff[stuffID][13+SkillPosition] == 999.ToString()){
			return;
		}
		int skillID=int.Parse(AF.User.Stuff[stuffID][13+SkillPosition]);
		int exp=0;
		string exptext=null;
		if(AF.User.StuffSkill[skillID]!=null){
			exp=int.Parse( AF.User.StuffSkill[skillID][stuffID]);
		}
		else{
			exp=0;
		}
		// An exp value of 999 shows string 28 in yellow through a rich-text tag, because the popup
		// takes plain strings.
		if(exp==999){
			exptext="<color=#ffff00ff>"+AF.MC.GetString(28)+"</color>";
		}
		else{
			exptext="EXP "+exp+" / "+ AF.Sys.ReadInt("Skill","exp",skillID);
		}
		AF.MC.ShowOverallUI(AF.Sys.ReadString("Skill","name"+AF.Lang[AF.LanguageSetting],skillID),
			AF.Sys.ReadString("Skill","detail"+AF.Lang[AF.LanguageSetting],skillID)+"\n"+ exptext,
			AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],18));
	}
}
