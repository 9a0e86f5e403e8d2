/*
 * Drives one panel in two modes chosen by the enemy flag. In skill mode it builds category tabs
 * from the skills this member holds at 999 in AF.User.StuffSkill or gets from equipment, and lets
 * the player put the shown skill into slot SkillPo. In enemy mode it builds tabs from
 * AF.User.Advanture rows and shows an enemy's picture, element, description and three drops. Reset
 * must run first, because it sets the category each tab carries for ChangeTab to read.
 * DisplaySkillDetail records DisplayingSkillID, which ShowEnemyMaterial and ChangeSkill then use.
 * ChangeSkill writes the choice into AF.User.Stuff and rebuilds the member detail screen before
 * closing.
 */
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Skill : MonoBehaviour
{
    /// <summary>
    /// StuffID picks this member's column in AF.User.StuffSkill and row in AF.User.Stuff; SkillPo
    /// is the slot ChangeSkill fills, written at Stuff column 13 + SkillPo.
    /// </summary>
    public int StuffID, SkillPo;
    public Text title;
    /// <summary>
    /// Buttons 0–4 are the skill-mode tabs and 5–9 the enemy-mode tabs; both branches of Reset rely
    /// on that split.
    /// </summary>
    public List<GameObject> Buttons;
    public DisplaySkills DS;
    public Text skillName, skillCode, skillDetail;
    public Image skillImage;
    /// <summary>
    /// Set by DisplaySkillDetail; in enemy mode it holds an enemy ID, and ShowEnemyMaterial and
    /// ChangeSkill read it afterwards.
    /// </summary>
    public int DisplayingSkillID;
    public Text skillExp;
    public bool enemy;
    public GameObject enemyDisplay, skillDisplay;
    public List<Text> enemy_texts;
    public List<Image> enemy_images;
    public bool hard;
    /// <summary>
    /// Rebuilds the tab row: it hides every button, marks which of five categories have any
    /// content, then shows one button per marked category, packed from the left so no gaps appear.
    /// </summary>
    public void Reset()
    {
        if (enemy)
        {
            title.text = AF.MC.GetString(63);
            enemyDisplay.SetActive(true);
            skillDisplay.SetActive(false);
            List<bool> Set = new List<bool>();
            for (int i = 0; i < 5; i++)
            {
                Set.Add(false);
            }
            foreach (GameObject button in Buttons)
            {
                button.SetActive(false);
            }
            // Advanture is read as 40 rows. Categories 0–3 use interleaved rows i, i+4, ..., i+28,
            // so category 2 checks 2, 6, ..., 30. Category 4 uses the rows 32–39 in a block.
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    int Po = 0;
                    if (i == 4)
                    {
                        Po = j + 32;
                    }
                    else
                    {
                        Po = j * 4 + i;
                    }
                    if (AF.User.Advanture[Po] != null)
                    {
                        if (!Set[i])
                        {
                            // A category counts once any of columns 15 to 21 in one of its rows
                            // parses above zero; the Set check skips parsing once the category is
                            // already marked.
                            for (int k = 15; k <= 21; k++)
                            {
                                if (int.Parse(AF.User.Advanture[Po][k]) > 0)
                                {
                                    Set[i] = true;
                                }
                            }
                        }
                    }
                }
            }
            int Place = 0;
            for (int i = 0; i < 5; i++)
            {
                if (Set[i])
                {
                    // The level-4 category takes its label from string 350 instead of 35 + i.
                    if (i == 4)
                    {
                        Buttons[Place + 5].SetActive(true);
                        Buttons[Place + 5].GetComponentInChildren<Text>().text = AF.MC.GetString(350);
                        Buttons[Place + 5].GetComponent<SkillTabButton>().SkillCode = i;

                    }
                    else
                    {
                        Buttons[Place + 5].SetActive(true);
                        Buttons[Place + 5].GetComponentInChildren<Text>().text = AF.MC.GetString(35 + i);
                        Buttons[Place + 5].GetComponent<SkillTabButton>().SkillCode = i;
                    }
                    Place++;
                }
            }
            // Opens the first enemy tab, Buttons[5], which is the leftmost shown one.
            ChangeTab(5);
        }
        else
        {
            // At tutorial step 8 the picker shows guide UI 21; ChangeSkill later moves the step to
            // 9.
            if (AF.User.tutorial == 8)
            {
                AF.MC.SetTutorUI(21);
            }
            title.text = AF.MC.GetString(56);
            enemyDisplay.SetActive(false);
            skillDisplay.SetActive(true);
            List<bool> Set = new List<bool>();
            for (int i = 0; i < 5; i++)
            {
                Set.Add(false);
            }
            foreach (GameObject button in Buttons)
            {
                button.SetActive(false);
            }
            // A skill marks category j when this member's value for it is 999 and its ID lies in
            // the half-open range AF.SkillCode[j] to AF.SkillCode[j+1]; for example, with
            // SkillCode[1]=10 and SkillCode[2]=20, skill 15 marks category 1.
            for (int i = 0; i < AF.User.StuffSkill.Length; i++)
            {
                if (AF.User.StuffSkill[i] != null)
                {
                    if (int.Parse(AF.User.StuffSkill[i][StuffID]) == 999)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            if (!Set[j])
                            {
                                if (i >= AF.SkillCode[j] && i < AF.SkillCode[j + 1])
                                {
                                    Set[j] = true;
                                }
                            }
                        }
                    }
                }
            }
            // Skills from equipment mark their categories too, even when the member's own value
            // for them is below 999.
            List<int> Equiped = AF.UI_s.StuffEquipmentSkill(StuffID);
            foreach (int whichID in Equiped)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (whichID >= AF.SkillCode[j] && whichID < AF.SkillCode[j + 1])
                    {
                        Set[j] = true;
                    }
                }
            }
            int Place = 0;
            for (int i = 0; i < 5; i++)
            {
                if (Set[i])
                {
                    Buttons[Place].SetActive(true);
                    // Category 4 uses string 347 for its label; categories 0–3 use 93 + i.
                    if (i == 4)
                    {
                        Buttons[Place].GetComponentInChildren<Text>().text = AF.MC.GetString(347);
                    }
                    else
                    {
                        Buttons[Place].GetComponentInChildren<Text>().text = AF.MC.GetString(93 + i);
                    }
                    Buttons[Place].GetComponent<SkillTabButton>().SkillCode = i;
                    Place++;
                }
            }
            // When there is nothing to choose, a message is shown and the panel closes before
            // ChangeTab(0) is reached.
            if (!Set[0] && !Set[1] && !Set[2] && !Set[3] && !Set[4])
            {
                AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(27), AF.MC.GetString(18));
                Close();
                return;
            }
            ChangeTab(0);
        }
    }
    /// <summary>
    /// Makes every tab clickable except the chosen one, which stays pressed, then passes that
    /// button's category, not its index, to DS.Display. After packing the two can differ: if only
    /// categories 1 and 3 exist, Buttons[1] carries category 3.
    /// </summary>
    public void ChangeTab(int TabID)
    {
        foreach (GameObject button in Buttons)
        {
            button.GetComponent<Button>().interactable = true;
        }
        Buttons[TabID].GetComponent<Button>().interactable = false;
        DS.Display(Buttons[TabID].GetComponent<SkillTabButton>().SkillCode);
    }
    public void DisplaySkillDetail(int skillID)
    {
        if (enemy)
        {
            DisplayingSkillID = skillID;
            // Enemy IDs map onto AF.item.Enemys by dropping a 200 or 100 offset, so 205 and 105
            // both show sprite 5; ID 178 is checked first and gets sprite 79 instead of the 78 the
            // offset rule would give.
            if (skillID == 178)
            {
                enemy_images[0].sprite = AF.item.Enemys[79];
            }
            else if (skillID >= 200)
            {
                enemy_images[0].sprite = AF.item.Enemys[skillID - 200];
            }
            else if (skillID >= 100)
            {
                enemy_images[0].sprite = AF.item.Enemys[skillID - 100];
            }
            else
            {
                enemy_images[0].sprite = AF.item.Enemys[skillID];
            }
            enemy_texts[0].text = AF.Sys.ReadString("enemy", "name" + AF.Lang[AF.LanguageSetting], skillID);
            // Magic 0 shows string 44 in white. Values from 1 up pick string 4 + Magic and the
            // colour AF.MagicColor[Magic - 1], divided by 255 to fit Unity's 0–1 colour range.
            int Magic = AF.Sys.ReadInt("enemy", "magic", skillID);
            if (Magic == 0)
            {
                enemy_texts[1].text = AF.MC.GetString(44);
                enemy_texts[1].color = Color.white;
            }
            else
            {
                enemy_texts[1].text = AF.MC.GetString(4 + Magic);
                enemy_texts[1].color = AF.MagicColor[Magic - 1] / 255f;
            }
            enemy_texts[2].text = AF.Sys.ReadString("enemy", "detail" + AF.Lang[AF.LanguageSetting], skillID);
            ShowEnemyMaterial();
        }
        else
        {
            skillName.text = AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], skillID);
            // Finds the SkillCode range that holds the ID and labels the skill with string 12 + i;
            // range 4 takes string 346, as the gear details do.
            for (int i = 0; i < 5; i++)
            {
                if (skillID >= AF.SkillCode[i] && skillID < AF.SkillCode[i + 1])
                {
                    if (i == 4) { skillCode.text = AF.MC.GetString(346); continue; }
                    skillCode.text = AF.MC.GetString(12 + i);
                }
            }
            skillImage.sprite = AF.item.Skills[skillID];
            skillDetail.text = AF.Sys.ReadString("Skill", "detail" + AF.Lang[AF.LanguageSetting], skillID);
            DisplayingSkillID = skillID;
            int EXP = 0;
            // A missing StuffSkill row counts as 0 EXP.
            if (AF.User.StuffSkill[skillID] != null)
            {
                EXP = int.Parse(AF.User.StuffSkill[skillID][StuffID]);
            }
            else
            {
                EXP = 0;
            }
            // A value of 999 replaces the EXP fraction with string 28 in yellow; any other value
            // is shown against the skill's table exp, for example "EXP 40 / 100".
            if (EXP == 999)
            {
                skillExp.text = AF.MC.GetString(28);
                skillExp.color = Color.yellow;
            }
            else
            {
                skillExp.text = "EXP " + EXP + " / " + AF.Sys.ReadInt("Skill", "exp", skillID);
                skillExp.color = Color.white;
            }
        }
    }
    /// <summary>
    /// Shows up to three drops of DisplayingSkillID. A drop is revealed only when column 1 + i of
    /// its AF.User.EnemyAvailable row equals the string "1"; otherwise the unknown sprite and
    /// string 91 appear.
    /// </summary>
    void ShowEnemyMaterial()
    {
        for (int i = 0; i < 3; i++)
        {
            try {
                if (AF.User.EnemyAvailable[DisplayingSkillID][1 + i] == 1.ToString())
                {
                    int GearID = AF.Sys.ReadInt("enemy", "item" + i, DisplayingSkillID);
                    enemy_images[1 + i].sprite = AF.item.GearList[GearID];
                    // Gear names are stored per language from column 1 onward, so LanguageSetting
                    // picks the column.
                    enemy_texts[3 + i].text = AF.Sys.Gear[GearID][1 + AF.LanguageSetting];
                }
                else
                {
                    enemy_images[1 + i].sprite = AF.item.sprite_unknow;
                    enemy_texts[3 + i].text = AF.MC.GetString(91);
                }
            }
            catch {
                // Any exception, such as a null row or a bad gear index, falls back to the same
                // unknown display, and the loop goes on to the remaining drops.
                enemy_images[1 + i].sprite = AF.item.sprite_unknow;
                enemy_texts[3 + i].text = AF.MC.GetString(91);
            }
        }
    }
    /// <summary>
    /// Puts DisplayingSkillID into slot SkillPo; any UnEquip call that returns false stops the
    /// change at that point.
    /// </summary>
    public void ChangeSkill()
    {
        List<int> EquipedSkill = AF.StuffDB.StuffSkills(StuffID);
        // A skill already in one of this member's slots is refused with message 50.
        if (EquipedSkill.Contains(DisplayingSkillID))
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(50), AF.MC.GetString(18));
            return;
        }
        // The slot is emptied first; if AF.UI_s.UnEquipSkill refuses, nothing is written.
        if (!AF.UI_s.UnEquipSkill(SkillPo, StuffID))
        {
            return;
        }
        // Skill 203 needs gear taken off. Gear slot 1 is unequipped whenever it is occupied. Gear
        // slot 0 is unequipped when its form ID is at or above AF.GearCode[7], or when column 16
        // of its gear row equals 2.
        if (DisplayingSkillID == 203)
        {
            if (AF.User.Onuse[StuffID * 5 + 1] != null)
            {
                if (!AF.UI_s.UnEquipGear(StuffID, 1))
                {
                    return;
                }
            }
            if (AF.User.Onuse[StuffID * 5] != null)
            {
                int GearFormID = int.Parse(AF.User.Onuse[StuffID * 5][0]);
                if (GearFormID >= AF.GearCode[7])
                {
                    if (!AF.UI_s.UnEquipGear(StuffID, 0))
                    {
                        return;
                    }
                }
                else
                {
                    if (int.Parse(AF.Sys.Gear[GearFormID][16]) == 2)
                    {
                        if (!AF.UI_s.UnEquipGear(StuffID, 0))
                        {
                            return;
                        }
                    }
                }
            }
        }
        // Skill slots sit in Stuff columns 13 onward, so slot 2 writes column 15.
        AF.User.Stuff[StuffID][13 + SkillPo] = DisplayingSkillID.ToString();
        AF.UI_s.CheckSkills(StuffID);
        // The member detail screen is rebuilt here so that it shows the new slot.
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
        // Finishing tutorial step 8 moves it to 9, sends tutorial(5) and hides both member
        // screens.
        if (AF.User.tutorial == 8)
        {
            AF.User.tutorial = 9;
            AF.MC.SetTutorUI(23);
            AF.UI_s.tutorial(5);
            AF.UI_s.Stuff_detail.SetActive(false);
            AF.UI_s.Stuff_Overview.SetActive(false);
        }
        AF.MC.ResetCraftTables();
        Close();
    }
    public void OpenBook()
    {
        gameObject.SetActive(true);
        enemy = true;
        Reset();
    }
    /// <summary>
    /// In enemy mode this also hides AF.UI_s.Book_new; OnDisable repeats that, so the same happens
    /// when the panel is disabled some other way.
    /// </summary>
    public void Close()
    {
        if (enemy)
        {
            AF.UI_s.Book_new.SetActive(false);
        }
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        if (enemy)
        {
            AF.UI_s.Book_new.SetActive(false);
        }
    }
}
