/*
 * Switches the skill window to this button's TabID when clicked.
 */
using UnityEngine;

public class SkillTabButton : MonoBehaviour {
    public int SkillCode;
    public int TabID;
    public void Click()
    {
        AF.UI_s.Skill_UI.GetComponent<UI_Skill>().ChangeTab(TabID);
    }
}
