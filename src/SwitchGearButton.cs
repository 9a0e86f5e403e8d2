/*
 * Handles one gear slot (`code`) of the worker shown in the detail panel. button opens storage
 * with a filter mode chosen from the worker's gear, unequip empties the slot, and
 * displayGearDetail fills the shared CraftResult panel with the equipped item. Each worker's
 * equipped gear sits at AF.User.Onuse[stuffID*5+code], so a worker has five consecutive slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SwitchGearButton: MonoBehaviour {
	public int code;
	
	public void button(){
		int mode=0;
		int stuffID=AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID;
		// Slots above 1 get a fixed mode, for example code 2 gives mode 5. Slots 0 and 1 pick
		// their mode from what the worker already has.
		if(code>1){
			mode=code+3;
		}
		else{
			List<int> gears=new List<int>();
			for(int i=0;i<5;i++){
				// Entries 13 to 17 of the worker record hold IDs, and an entry equal to "999" is
				// an empty slot that is skipped.
				if(AF.User.Stuff[stuffID][13+i] !=999.ToString()){
					gears.Add( int.Parse(AF.User.Stuff[stuffID][13+i]));
				}
			}
			// For slot 0 the result is mode 9 if GearCode[8]+3 is present, otherwise mode 4 if +4
			// is present, otherwise mode 1.
			if(code==0){
				if(gears.Contains(AF.GearCode[8]+3)){
					mode=9;
				}
				else if(gears.Contains(AF.GearCode[8]+4)){
					mode=4;
				}
				else{
					mode=1;
				}
			}
			else if(code==1){
				if(gears.Contains(AF.GearCode[8]+1)){
					if(gears.Contains(AF.GearCode[8]+2)){
						mode=4;
					}
					else{
						mode=3;
					}
				}
				else{
					mode=2;
				}
				if(gears.Contains(AF.GearCode[8]+3)){
					mode=10;
				}
			}
			else{
				mode=code+3;
			}
		}
		AF.UI_s.Gear_result.SetActive(true);
		AF.UI_s.Storage.SetActive(true);
		// Mode and GearPosition must be set before Display(0), which draws the first page using
		// them.
		AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Mode=mode;
		AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().GearPosition=code;
		AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Display(0);
	}
	
	public void unequip(){
		int stuffID=AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID;
		AF.UI_s.UnEquipGear(stuffID,code);
		AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
	}

	public void displayGearDetail(){
		int stuffID=AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID;
		// If the slot is empty, nothing opens.
		if(AF.User.Onuse[stuffID*5+code]==null){
			return;
		}
		AF.UI_s.Gear_result.SetActive(true);
		// The panel layout is rebuilt on every call because other screens reuse the same
		// CraftResult panel with different fields, sizes and positions.
		AF.UI_s.Gear_result.transform.FindChild("Background").GetComponent<Image>().color=new Color(1f,1f,1f,0.5f);
		AF.UI_s.Storage.SetActive(false);
		CraftResult CR=AF.UI_s.Gear_result.GetComponentInChildren<CraftResult>();
		CR.GearMATK.gameObject.SetActive(true);
		CR.Grow.transform.parent.gameObject.SetActive(true);
		CR.Skill.transform.parent.gameObject.SetActive(true);
		CR.Detail.gameObject.SetActive(true);
		CR.Crafter.gameObject.SetActive(true);
		CR.Button.transform.parent.GetComponent<RectTransform>().sizeDelta=new Vector2(135,30);
		CR.Button1.transform.parent.gameObject.SetActive(false);
		CR.gameObject.transform.position=new Vector3(0,-11,0);
		CR.titleText.transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2(150,24);
		CR.titleText.text=AF.MC.GetString(55);
		int gearID=int.Parse(AF.User.Onuse[stuffID*5+code][0]);
		AF.UI_s.Gear_result.GetComponentInChildren<CraftResult>().gearID=gearID;
		CR.Display.sprite=AF.item.GearList[gearID];
		// Items at or above GearCode[7] show a blank hand label. For other items, column 16
		// holding 1 or 2 picks language string 3 or 4, and any other value leaves the previous
		// text in place.
		if(gearID>=AF.GearCode[7]){
			CR.hand.text=" ";
		}
		else{
			switch(int.Parse(AF.Sys.Gear[gearID][16])){
			case 1:
				CR.hand.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],3);
				break;
			case 2:
				CR.hand.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],4);
				break;
			}
		}
		GearClass gearClass=new GearClass();
		AF.UI_s.PutOnuseToGear(stuffID*5+code,ref gearClass);
		CR.GearName.text=AF.fomula.GearNameGenerater(gearClass);
		// Items in [GearCode[10], GearCode[11]) or 801–849 use ATKmin as an offset into the labels
		// (314+ATKmin) and show ATKmax after "+". Other items show a min-max range labelled with
		// string 323 or 324.
		if((gearID>=AF.GearCode[10] && gearID<AF.GearCode[11]) || (gearID>=801 && gearID<850)){
			CR.GearATK.text=AF.MC.GetString(314+gearClass.ATKmin)+" + "+ gearClass.ATKmax;
		}
		else if(gearID>=AF.GearCode[7]){
			CR.GearATK.text=AF.MC.GetString(323)+" "+ gearClass.ATKmin+"-"+ gearClass.ATKmax;
		}
		else{
			CR.GearATK.text=AF.MC.GetString(324)+" "+ gearClass.ATKmin+"-"+ gearClass.ATKmax;
		}
		// A magic value of 0 removes the magic line and the outline. Any other value adds the
		// element name (language string magic+4) in front of the magic figures.
		switch(gearClass.magic){
		case 0:
			CR.GearMATK.text="";
			CR.Display.GetComponent<SpriteOutline>().enabled=false;
			break;
		default:
			if((gearID>=AF.GearCode[10] && gearID<AF.GearCode[11]) || (gearID>=801 && gearID<850)){
				// For the first item group, mATK_min picks the format. 0 means label 324 with a
				// plain value, 1 means label 324 with a percentage, 2 means label 323 with a plain
				// value, and 3 means label 323 with a percentage.
				switch(gearClass.mATK_min){
				case 0:
					CR.GearMATK.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],gearClass.magic+4)+" "+AF.MC.GetString(324)+" "+ gearClass.mATK_max;
					break;
				case 1:
					CR.GearMATK.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],gearClass.magic+4)+" "+AF.MC.GetString(324)+" "+ gearClass.mATK_max+"%";
					break;
				case 2:
					CR.GearMATK.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],gearClass.magic+4)+" "+AF.MC.GetString(323)+" "+ gearClass.mATK_max;
					break;
				case 3:
					CR.GearMATK.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],gearClass.magic+4)+" "+AF.MC.GetString(323)+" "+ gearClass.mATK_max+"%";
					break;
				}
			}
			else if(gearID>=AF.GearCode[7]){
				CR.GearMATK.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],gearClass.magic+4)+" "+AF.MC.GetString(323)+" "+ gearClass.mATK_min+"-"+ gearClass.mATK_max;
			}
			else{
				CR.GearMATK.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],gearClass.magic+4)+" "+AF.MC.GetString(324)+" "+ gearClass.mATK_min+"-"+ gearClass.mATK_max;
			}
			// Dividing by 255 scales the stored colour components into Unity's 0–1 range. For
			// example, magic 2 uses MagicColor[1].
			CR.GearMATK.color=AF.MagicColor[gearClass.magic-1]/255;
			CR.Display.GetComponent<SpriteOutline>().enabled=true;
			CR.Display.GetComponent<SpriteOutline>().color=AF.MagicColor[gearClass.magic-1]/255;
			break;
		}
		int skillID=int.Parse(AF.Sys.Gear[gearID][13]);
		CR.Grow.text=AF.MC.GetString(314+int.Parse( AF.Sys.Gear[gearID][12]))+" "+AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],11)+" lv"+AF.Sys.Gear[gearID][11];
		CR.SkillSprite.sprite=AF.item.Skills[skillID];
		int FormularID=0;
		// FormularID becomes 12+j when skillID lies in [SkillCode[j], SkillCode[j+1]). It stays 0
		// if the skill is in none of the four ranges.
		for(int j=0;j<4;j++){
			if(skillID>=AF.SkillCode[j] && skillID<AF.SkillCode[j+1]){
				FormularID=12+j;
			}
		}
		// Skills with IDs of 500 or more use language string 346 as their heading in place of the
		// range-based one.
		if(skillID<500 ){
			CR.Skill.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],FormularID)+"\n"+ AF.Sys.ReadString("Skill",
				"name"+AF.Lang[AF.LanguageSetting],skillID);
		}
		else{
			CR.Skill.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],346)+"\n"+ AF.Sys.ReadString("Skill",
				"name"+AF.Lang[AF.LanguageSetting],skillID);
		}
		CR.Detail.text=AF.Sys.Gear[gearID][5+AF.LanguageSetting];
		CR.Price.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],16)+ int.Parse( AF.User.Onuse[stuffID*5+code][9]);
		CR.Crafter.text=AF.Sys.ReadString("Language",AF.Language[AF.LanguageSetting],17)+" "+AF.User.Stuff[gearClass.crafter][0];
		CR.Button.text=AF.MC.GetString(18);
		CR.SkillExp.gameObject.SetActive(true);
		int exp=0;
		// StuffSkill is indexed by skill and then by worker. A skill with no row counts as 0
		// experience.
		if(AF.User.StuffSkill[skillID]!=null){
			exp=int.Parse( AF.User.StuffSkill[skillID][stuffID]);
		}
		else{
			exp=0;
		}
		// An exp value of 999 shows fixed string 28 in yellow in place of the "current / required"
		// count.
		if(exp==999){
			CR.SkillExp.text=AF.MC.GetString(28);
			CR.SkillExp.color=Color.yellow;
		}
		else{
			CR.SkillExp.text="EXP "+exp+" / "+ AF.Sys.ReadInt("Skill","exp",skillID);
			CR.SkillExp.color=Color.white;
		}
	}
}
