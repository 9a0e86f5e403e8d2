/*
 * One button of the skill book or bestiary grid. Click shows its skill or enemy in the detail part
 * of the skill window.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplaySkillButton : MonoBehaviour {
	public Text SkillName;
	public Image SkillDisplay;
	public int SkillID;

	public void Click(){
		AF.UI_s.Skill_UI.GetComponent<UI_Skill>().DisplaySkillDetail(SkillID);
	}
}
