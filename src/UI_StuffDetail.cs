/*
 * Fills a member's detail screen from AF.User and table data: name field, portrait, description,
 * six attributes with gear bonuses and progress bars, five gear slots, the open skill slots and a
 * sign. Reset draws everything for the current stuffID. It also sets which gear and skill buttons
 * can be pressed, based on the tutorial step and on whether a "hay"-tagged craft table is crafting
 * for this member. ElementDetailDisplay toggles a table of per-element attack and defence ranges
 * shown in place of the gear images. ChangeName stores the typed name. NextStuff and LastStuff
 * move stuffID to the neighbouring non-null member, wrapping around, then call Reset.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_StuffDetail : MonoBehaviour
{
    /// <summary>
    /// Index into AF.User.Stuff and AF.item.Character; this member's gear sits at
    /// AF.User.Onuse[stuffID*5] through [stuffID*5+4].
    /// </summary>
    public int stuffID;
    public Image stuff_dis;
    public List<Text> attribute, attribute_added;
    public List<Image> attribute_exp;
    public List<SpriteRenderer> EquipImage;
    public List<Text> EquipText;
    public List<Image> SkillImage;
    public List<Text> SkillText;
    public GameObject ElementDetail;
    public Text button_text;
    public List<Text> ElementText, ElementValue;
    public List<GameObject> Skills;
    public List<Button> GearButtons, SkillButtons;
    public GameObject LittleSign;
    public InputField Inputf;
    public GameObject Sign;
    public Text Detail;
    public List<Sprite> GearSigns, SkillSigns;
    public void Reset()
    {
        // Gear images are shown again because ElementDetailDisplay hides them, and ElementDetail
        // is closed further down.
        foreach (SpriteRenderer image in EquipImage)
        {
            image.gameObject.SetActive(true);
        }
        if (AF.User.tutorial == 6) { AF.User.tutorial = 7; }

        // Before step 7 is passed, skill buttons are locked and gear buttons keep their state. At
        // step 8 gear is locked and skills are open. Past that, or once the guide was closed
        // manually, both are open.
        if (AF.User.tutorial <= 7 && !AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose)//7
        {
            AF.MC.SetTutorUI(17);
            foreach (Button but in SkillButtons)
            {
                but.interactable = false;
            }
        }
        else if (AF.User.tutorial <= 8 && !AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose)//8
        {
            AF.MC.SetTutorUI(20);
            foreach (Button but in GearButtons)
            {
                but.interactable = false;
            }
            foreach (Button but in SkillButtons)
            {
                but.interactable = true;
            }
        }
        else
        {
            foreach (Button but in SkillButtons)
            {
                but.interactable = true;
            }
            foreach (Button but in GearButtons)
            {
                but.interactable = true;
            }
        }

        // Any "hay"-tagged object whose CraftControl is crafting for this member locks all gear
        // and skill buttons, overriding the tutorial choice above; every such object must have a
        // CraftControl.
        GameObject[] CraftTables = GameObject.FindGameObjectsWithTag("hay");
        foreach (GameObject tabeles in CraftTables)
        {
            if (tabeles.GetComponent<CraftControl>().StuffID == stuffID && tabeles.GetComponent<CraftControl>().crafting)
            {
                foreach (Button but in SkillButtons)
                {
                    but.interactable = false;
                }
                foreach (Button but in GearButtons)
                {
                    but.interactable = false;
                }
            }
        }

        ElementDetail.SetActive(false);
        button_text.text = AF.MC.GetString(22);
        Inputf.transform.FindChild("Placeholder").GetComponent<Text>().text = AF.User.Stuff[stuffID][0];
        Inputf.text = AF.User.Stuff[stuffID][0];
        stuff_dis.sprite = AF.item.Character[stuffID];
        StuffClass Data = new StuffClass();
        AF.StuffDB.PutDBinStuff(ref Data, stuffID);
        Detail.text = AF.Sys.ReadString("stuff", "detail" + AF.Lang[AF.LanguageSetting], stuffID);

        // Language 0 gets font size 10; every other language uses 12.
        if (AF.LanguageSetting == 0)
        {
            Detail.fontSize = 10;
        }
        else
        {
            Detail.fontSize = 12;
        }
        Sign.SetActive(false);
        // Sign shows when this member's value in StuffEnemy row 178 is above zero; a null row
        // leaves it hidden.
        if (AF.User.StuffEnemy[178] != null)
        {
            if (int.Parse(AF.User.StuffEnemy[178][stuffID]) > 0)
            {
                Sign.SetActive(true);
            }
        }
        // For each of the six attributes, Attribute_o is shown as the base value, and a green "+n"
        // appears only when Attribute is higher: 12 and 15 give "+3". Labels start at index 2, so
        // attribute 0 uses attribute[2].
        for (int i = 0; i <= 5; i++)
        {
            int Old = Data.Attribute_o[i];
            int New = Data.Attribute[i];
            if (New > Old)
            {
                attribute_added[i].gameObject.SetActive(true);
                attribute_added[i].text = "+" + (New - Old).ToString();
                attribute_added[i].color = Color.green;
            }
            else
            {
                attribute_added[i].gameObject.SetActive(false);
            }
            attribute[i + 2].text = Old.ToString();
            attribute[i + 2].color = Color.white;
            // EXP for attribute i sits at Stuff column 2 + 2i (2, 4, ..., 12). The bar fills by
            // EXP over the next-level need, from HPEXP for attribute 0 and Exp for the rest; 30 of
            // 120 fills a quarter.
            int EXP = int.Parse(AF.User.Stuff[stuffID][2 + i * 2]);
            int NEXP = 0;

            if (i == 0)
            {
                NEXP = AF.fomula.HPEXP(Old);
            }
            else
            {
                NEXP = AF.fomula.Exp(Old);
            }

            attribute_exp[i].fillAmount = (float)EXP / (float)NEXP;
            attribute_exp[i].color = Color.green;
        }
        for (int j = 0; j < 5; j++)
        {
            EquipImage[j].GetComponent<SpriteOutline>().enabled = false;
            // An Onuse row holds the gear ID in column 0 and a magic value in column 5; a value
            // above zero enables an outline coloured AF.MagicColor[value - 1].
            if (AF.User.Onuse[stuffID * 5 + j] != null)
            {
                EquipImage[j].sprite = AF.item.GearList[int.Parse(AF.User.Onuse[stuffID * 5 + j][0])];
                if (int.Parse(AF.User.Onuse[stuffID * 5 + j][5]) > 0)//magic
                {
                    EquipImage[j].GetComponent<SpriteOutline>().enabled = true;
                    EquipImage[j].GetComponent<SpriteOutline>().color = AF.MagicColor[int.Parse(AF.User.Onuse[stuffID * 5 + j][5]) - 1] / 255f;
                }
                GearClass gear = new GearClass();
                AF.UI_s.PutOnuseToGear(stuffID * 5 + j, ref gear);
                EquipText[j].text = AF.fomula.GearNameGenerater(gear);
                // Column 12 of the gear's table row is used as an attribute index, and that
                // attribute's base value turns green.
                int Type = int.Parse(AF.Sys.Gear[int.Parse(AF.User.Onuse[stuffID * 5 + j][0])][12]);
                attribute[Type + 2].color = Color.green;
            }
            else
            {
                // Empty slots show their slot sign and string 48.
                EquipImage[j].sprite = GearSigns[j];
                EquipText[j].text = AF.MC.GetString(48);
            }
        }

        List<int> StuffSkills = AF.StuffDB.StuffSkills(stuffID);
        for (int i = 0; i < 5; i++)
        {
            Skills[i].SetActive(false);
        }
        // Stuff column 18 holds how many skill slots are open, so only that many of the five slot
        // objects appear; StuffSkills entries of 999 show the empty sign and string 49.
        for (int i = 0; i < int.Parse(AF.User.Stuff[stuffID][18]); i++)
        {
            Skills[i].SetActive(true);
            if (StuffSkills[i] != 999)
            {
                SkillImage[i].sprite = AF.item.Skills[StuffSkills[i]];
                // A skill at 999 for this member gets its name wrapped in a yellow rich-text
                // colour tag.
                if (int.Parse(AF.User.StuffSkill[StuffSkills[i]][stuffID]) == 999)
                {
                    SkillText[i].text = "<color=#ffff00ff>" + AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], StuffSkills[i]) + "</color>";
                }
                else
                {
                    SkillText[i].text = AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], StuffSkills[i]);
                }
            }
            else
            {
                SkillImage[i].sprite = SkillSigns[i];
                SkillText[i].text = AF.MC.GetString(49);
            }
        }

        // Renaming is enabled only when AF.User.bossskills[5] is zero or more.
        if (AF.User.bossskills[5] >= 0)
        {
            Inputf.interactable = true;
            LittleSign.SetActive(true);
        }
        else
        {
            Inputf.interactable = false;
            LittleSign.SetActive(false);
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Toggles the element table. Opening it recomputes the member's data through PutDBinStuff and
    /// hides the gear images. Closing it shows them again and sets the button label back to string
    /// 22.
    /// </summary>
    public void ElementDetailDisplay()
    {
        if (ElementDetail.activeSelf)
        {
            ElementDetail.SetActive(false);
            button_text.text = AF.MC.GetString(22);
            foreach (SpriteRenderer image in EquipImage)
            {
                image.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (SpriteRenderer image in EquipImage)
            {
                image.gameObject.SetActive(false);
            }
            StuffClass Data = new StuffClass();
            AF.StuffDB.PutDBinStuff(ref Data, stuffID);
            ElementDetail.SetActive(true);
            button_text.text = AF.MC.GetString(18);
            // For each of six elements, the attack range adds both weapon parts whose magic field
            // equals i + 1. So magic0 = 2 and magic1 = 2 put both MATK ranges into row 1, and rows
            // with no match show "0 - 0".
            for (int i = 0; i < 6; i++)
            {
                int Min = 0;
                int Max = 0;
                ElementText[i].text = AF.MC.GetString(5 + i) + AF.MC.GetString(320);
                ElementText[i].color = AF.MagicColor[i] / 255f;
                if (Data.magic0 == i + 1)
                {
                    Min += Data.MATKmin0;
                    Max += Data.MATKmax0;
                }
                if (Data.magic1 == i + 1)
                {
                    Min += Data.MATKmin1;
                    Max += Data.MATKmax1;
                }
                ElementValue[i].text = Min + " - " + Max;
            }
            // Rows 6–11 show magic defence per element; rows 12 and 13 show physical attack, with
            // both parts added, and physical defence.
            for (int i = 6; i < 12; i++)
            {
                ElementText[i].text = AF.MC.GetString(5 + i - 6) + AF.MC.GetString(321);
                ElementText[i].color = AF.MagicColor[i - 6] / 255f;
                ElementValue[i].text = Data.MDEFmin[i - 6] + " - " + Data.MDEFmax[i - 6];
            }
            ElementText[12].text = AF.MC.GetString(322) + AF.MC.GetString(320);
            ElementText[13].text = AF.MC.GetString(322) + AF.MC.GetString(321);
            ElementValue[12].text = (Data.ATKmin0 + Data.ATKmin1) + " - " + (Data.ATKmax0 + Data.ATKmax1);
            ElementValue[13].text = Data.DEFmin + " - " + Data.DEFmax;
        }
    }
    public void ChangeName()
    {
        // The name is stored exactly as typed, with no length or empty check.
        string S_name = Inputf.text;
        AF.User.Stuff[stuffID][0] = S_name;
    }
    public void SignClicked()
    {
        AF.MC.ShowOverallUI(AF.MC.GetString(282), AF.MC.GetString(283), AF.MC.GetString(74));
    }
    public void NextStuff()
    {
        // Scans forward for the next non-null member. From the last index it starts at 0, and at
        // the last index without a match, i is set to -1, which the loop increment turns into 0,
        // so the search wraps to the start: with members at 0 and 3 and stuffID 3, it lands on 0.
        for (int i = (stuffID + 1) % AF.User.Stuff.Length; i < AF.User.Stuff.Length; i++)
        {
            if (AF.User.Stuff[i] != null)
            {
                stuffID = i;
                break;
            }
            else if (i == (AF.User.Stuff.Length - 1))
            {
                i = -1;
            }
        }
        Reset();
    }
    public void LastStuff()
    {
        // Mirrors NextStuff in reverse: from index 0 it starts at the last index, and at index 0
        // i becomes Length, which the decrement turns into the last index, so the search wraps to
        // the end.
        for (int i = (stuffID + AF.User.Stuff.Length - 1) % AF.User.Stuff.Length; i >= 0; i--)
        {
            if (AF.User.Stuff[i] != null)
            {
                stuffID = i;
                break;
            }
            else if (i == 0)
            {
                i = AF.User.Stuff.Length;
            }
        }
        Reset();
    }
}
