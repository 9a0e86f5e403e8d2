/*
 * Fills a detail panel for one stored entry and acts on its two buttons, with DS.Mode choosing the
 * behaviour. Mode 0 sells from storage. Modes 1–7 and 9 equip onto the worker open in the
 * stuff-detail panel. Mode 8 treats the entry as a material index for the recipe open in the craft
 * UI. CreatNewDisplay must run first, because it records StorageID, gearID and ButtonID, which the
 * click handlers read back. The handlers change the shared AF.User lists (Storage, Material,
 * ShopItem), then rebuild the storage list or craft UI, and usually call Close.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CraftResult : MonoBehaviour
{
    /// <summary>
    /// Gear type index read from column 0 of the storage row. Only the non-material path of
    /// CreatNewDisplay sets it, so in mode 8 it keeps the value from the last gear display.
    /// </summary>
    public int gearID;
    /// <summary>
    /// Skill index from column 13 of the gear's Sys.Gear row, also used as the row index into
    /// AF.User.StuffSkill.
    /// </summary>
    int skillID;

    public DisplayStorage DS;
    public SpriteRenderer Display;
    public Text titleText;

    public Text hand;
    public Text GearName;
    public Text GearATK;
    public Text GearMATK;
    public Text Grow;
    public Text Skill;
    public Image SkillSprite;
    public Text Detail;
    public Text Price;
    public Text Crafter;
    public Text Button;
    public Text Button1;
    /// <summary>
    /// Index given to CreatNewDisplay: a row of AF.User.Storage in gear modes, or an index into
    /// AF.User.Material in mode 8.
    /// </summary>
    public int StorageID;

    /// <summary>
    /// Position of the list button that opened this panel; SellActionWeapon rebuilds the list at
    /// ButtonID - 1.
    /// </summary>
    public int ButtonID;

    public Text SkillExp;

    /// <summary>
    /// Rebuilds every label for the entry at GearID under the current DS.Mode. Mode 8 hides the
    /// gear-only rows and returns early. Other modes switch those rows back on, because an earlier
    /// mode-8 display may have hidden them.
    /// </summary>
    public void CreatNewDisplay(int GearID, int Buttonid)
    {
        ButtonID = Buttonid;
        gameObject.transform.position = new Vector3(165, -12, 0);
        titleText.transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 24);
        if (DS.Mode == 8)
        {
            StorageID = GearID;
            Display.GetComponent<SpriteOutline>().enabled = false;
            titleText.text = AF.MC.GetString(40);
            Display.sprite = AF.item.GearList[GearID];
            hand.text = AF.MC.GetString(40);
            // Text columns are offset by AF.LanguageSetting, so column 1 + setting is the name and
            // 5 + setting the description in the current language.
            GearName.text = AF.Sys.Gear[GearID][1 + AF.LanguageSetting];
            GearATK.text = AF.Sys.Gear[GearID][5 + AF.LanguageSetting];

            GearMATK.gameObject.SetActive(false);
            Grow.transform.parent.gameObject.SetActive(false);
            Skill.transform.parent.gameObject.SetActive(false);
            Detail.gameObject.SetActive(false);
            // In mode 8 the price line shows how many of this material the player holds.
            Price.text = AF.MC.GetString(43) + " " + AF.User.Material[GearID];
            Crafter.gameObject.SetActive(false);

            // Starts as one wide button; the flag check below may split it into two half-width
            // buttons.
            Button.text = AF.MC.GetString(42);
            Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(135, 30);
            Button1.transform.parent.gameObject.SetActive(false);

            // When column 12 of CraftList row 10 equals 1, the button becomes two 67.5-wide
            // halves, and the second one drives the selection toggle in SecondButtonClicked.
            if (int.Parse(AF.User.CraftList[10][12]) == 1)
            {
                Button.text = AF.MC.GetString(60);
                Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(67.5f, 30);
                Button1.transform.parent.gameObject.SetActive(true);
                Button1.text = AF.MC.GetString(309);
                // Column 12 of the open recipe's ShopItem row holds the selected material index as
                // a string, with "0" meaning none. If it matches this material, the second button
                // shows its alternate label.
                if (AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] != 0.ToString())
                {
                    int selected = int.Parse(AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12]);
                    if (selected == StorageID)
                    {
                        Button1.text = AF.MC.GetString(310);
                    }
                }
            }
            return;
        }
        // Re-enabled on every gear display, since a mode-8 display leaves these rows hidden.
        GearMATK.gameObject.SetActive(true);
        Grow.transform.parent.gameObject.SetActive(true);
        Skill.transform.parent.gameObject.SetActive(true);
        Detail.gameObject.SetActive(true);
        Crafter.gameObject.SetActive(true);
        titleText.text = AF.MC.GetString(59);
        StorageID = GearID;
        gearID = int.Parse(AF.User.Storage[GearID][0]);
        Display.sprite = AF.item.GearList[gearID];
        // Warmbag
        if (gearID >= AF.GearCode[7])
        {
            hand.text = " ";
        }
        else
        {
            switch (int.Parse(AF.Sys.Gear[gearID][16]))
            {  //hand
                case 1:
                    hand.text = AF.MC.GetString(3);
                    break;
                case 2:
                    hand.text = AF.MC.GetString(4);
                    break;
            }
        }

        // PutStorageToGear fills Temp from the storage row, so the name, attack and magic lines
        // reflect the stored instance rather than only the base gear row.
        GearClass Temp = new GearClass();
        AF.UI_s.PutStorageToGear(GearID, ref Temp);

        GearName.text = AF.fomula.GearNameGenerater(Temp);

        // Gear in [GearCode[10], GearCode[11]) or in 801–849 uses ATKmin as an offset into the
        // string table (314 + ATKmin) and shows ATKmax as a bonus. Other gear shows a min-max
        // range under label 323 or 324, depending on whether it reaches GearCode[7].
        if (gearID >= AF.GearCode[10] && gearID < AF.GearCode[11] || gearID >= 801 && gearID < 850)
        {
            GearATK.text = AF.MC.GetString(314 + Temp.ATKmin) + " + " + Temp.ATKmax.ToString();
        }
        else if (gearID >= AF.GearCode[7])
        {
            GearATK.text = AF.MC.GetString(323) + " " + Temp.ATKmin + "-" + Temp.ATKmax;
        }
        else
        {
            GearATK.text = AF.MC.GetString(324) + " " + Temp.ATKmin + "-" + Temp.ATKmax;
        }

        // A magic value of 0 blanks the magic line and turns off the outline. Any other value is a
        // 1-based index into AF.MagicColor, and magic + 4 is its row in the Language table.
        if (Temp.magic == 0)
        {
            GearMATK.text = " ";
            Display.GetComponent<SpriteOutline>().enabled = false;
        }
        else
        {
            if (gearID >= AF.GearCode[10] && gearID < AF.GearCode[11] || gearID >= 801 && gearID < 850)
            {
                // For the same gear ranges as the attack line, mATK_min picks the format: 0 and 1
                // use label 324, 2 and 3 use label 323, and 1 and 3 append a percent sign. Any
                // other value leaves the previous text.
                switch (Temp.mATK_min)
                {  //mATKtype
                    case 0:
                        GearMATK.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], Temp.magic + 4) + " " + AF.MC.GetString(324) + " " + Temp.mATK_max.ToString();
                        break;
                    case 1:
                        GearMATK.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], Temp.magic + 4) + " " + AF.MC.GetString(324) + " " + Temp.mATK_max.ToString() + "%";
                        break;
                    case 2:
                        GearMATK.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], Temp.magic + 4) + " " + AF.MC.GetString(323) + " " + Temp.mATK_max.ToString();
                        break;
                    case 3:
                        GearMATK.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], Temp.magic + 4) + " " + AF.MC.GetString(323) + " " + Temp.mATK_max.ToString() + "%";
                        break;
                }
            }
            else if (gearID >= AF.GearCode[7])
            {
                GearMATK.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], Temp.magic + 4) + " " + AF.MC.GetString(323) + " " + Temp.mATK_min + "-" + Temp.mATK_max;
            }
            else
            {
                GearMATK.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], Temp.magic + 4) + " " + AF.MC.GetString(324) + " " + Temp.mATK_min + "-" + Temp.mATK_max;
            }

            // Dividing the Color by 255 scales every channel, so MagicColor entries hold 0–255
            // components; magic 1 reads MagicColor[0].
            GearMATK.color = AF.MagicColor[Temp.magic - 1] / 255;
            Display.GetComponent<SpriteOutline>().enabled = true;
            Display.GetComponent<SpriteOutline>().color = AF.MagicColor[Temp.magic - 1] / 255;
        }

        // grow mp costup

        Grow.text = AF.MC.GetString(314 + int.Parse(AF.Sys.Gear[gearID][12])) + " " + AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 11) + " lv" + AF.Sys.Gear[gearID][11];

        // Re-read here so that ShowSkillInfo and the StuffSkill lookup below use this gear's
        // skill.
        skillID = int.Parse(AF.Sys.Gear[gearID][13]);
        int s = 0;

        // Picks label 12 + i for the range [SkillCode[i], SkillCode[i+1]) holding skillID. For
        // example, a skillID inside [SkillCode[2], SkillCode[3]) gives label 14. If no range
        // matches, s stays 0 and falls back to 346.
        for (int i = 0; i < 4; i++)
        {
            if (skillID >= AF.SkillCode[i] && skillID < AF.SkillCode[i + 1])
            {
                s = 12 + i;
            }
        }
        if (s == 0)
        {
            s = 346; // ascend
        }
        Skill.text = AF.MC.GetString(s) + "\n" + AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], skillID);
        SkillSprite.sprite = AF.item.Skills[skillID];
        Detail.text = AF.Sys.Gear[gearID][5 + AF.LanguageSetting];
        // Column 9 of the storage row is the same value the sell methods add up as the sale price.
        Price.text = AF.MC.GetString(16) + int.Parse(AF.User.Storage[GearID][9]);
        // Temp.crafter indexes AF.User.Stuff, and column 0 of that row is printed.
        Crafter.text = AF.MC.GetString(17) + " " + AF.User.Stuff[Temp.crafter][0];

        // Sell mode: the first button sells this entry and the second sells every entry of the
        // same gear type; skill experience is hidden.
        if (DS.Mode == 0)
        {
            Button.text = AF.MC.GetString(1);
            Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(67.5f, 30);
            Button1.transform.parent.gameObject.SetActive(true);
            Button1.text = AF.MC.GetString(297);
            SkillExp.gameObject.SetActive(false);
        }
        else if (DS.Mode > 0 && DS.Mode <= 7 || DS.Mode == 9)
        {

            // Equip modes: experience is shown for the worker open in the stuff-detail panel,
            // whose stuffID is the column index into StuffSkill.
            Button.text = AF.MC.GetString(60);
            Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(67.5f, 30);
            Button1.transform.parent.gameObject.SetActive(true);
            Button1.text = AF.MC.GetString(1);
            SkillExp.gameObject.SetActive(true);
            int s2 = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID;
            int experience = 0;
            // StuffSkill rows are created on first use: a null row becomes 58 "0" entries (indices
            // 0–57), and experience stays 0 for that display.
            if (AF.User.StuffSkill[skillID] != null)
            {
                experience = int.Parse(AF.User.StuffSkill[skillID][s2]);
            }
            else
            {
                List<string> Temp1 = new List<string>();
                for (int i = 0; i <= 57; i++)
                {
                    Temp1.Add(0.ToString());
                }
                AF.User.StuffSkill[skillID] = Temp1;
            }
            // An experience of exactly 999 shows label 28 in yellow instead of the "EXP current /
            // needed" line.
            if (experience == 999)
            {
                SkillExp.text = AF.MC.GetString(28);
                SkillExp.color = Color.yellow;
            }
            else
            {
                SkillExp.text = "EXP " + experience.ToString() + " / " + AF.Sys.ReadInt("Skill", "exp", skillID);
                SkillExp.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Reads skillID again from gearID, so it describes the last gear shown, and opens the shared
    /// info popup with that skill's name and detail in the current language.
    /// </summary>
    public void ShowSkillInfo()
    {
        skillID = int.Parse(AF.Sys.Gear[gearID][13]);
        AF.MC.ShowOverallUI(AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], skillID), AF.Sys.ReadString("Skill", "detail" + AF.Lang[AF.LanguageSetting], skillID), AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 18));
    }
    /// <summary>
    /// Primary button. In sell mode it does nothing until tutorial reaches 11, and when the storage
    /// panel is inactive it only closes.
    /// </summary>
    public void ButtonClicked()
    {
        if (AF.User.tutorial < 11 && DS.Mode == 0) { return; }
        if (!AF.UI_s.Storage.activeSelf)
        {
            Close();
        }
        else
        {
            if (DS.Mode == 0) // Sell
            {
                SellAction(StorageID);
            }
            else if (DS.Mode > 0 && DS.Mode <= 7 || DS.Mode == 9)
            {   //dress
                // Equips storage row StorageID on the current worker at DS.GearPosition, then
                // refreshes the worker panel before closing.
                AF.UI_s.EquipGear(AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID, StorageID, DS.GearPosition);
                AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
                Close();
            }

            else if (AF.User.Material[StorageID] > 0 && DS.Mode == 8)
            {   //merge
                // Takes one unit of the chosen material and returns the previously placed one
                // (column 11, "0" meaning empty) to stock, then records this index. For example,
                // placing 5 over 3 gives Material[5] - 1, Material[3] + 1 and column 11 = "5".
                // Re-placing the same material nets to zero.
                AF.User.Material[StorageID] -= 1;
                if (AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] != 0.ToString())
                {
                    AF.User.Material[int.Parse(AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11])] += 1;
                }
                AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] = StorageID.ToString();
                AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Reset();
                Close();
            }
        }
    }

    /// <summary>
    /// Secondary button, blocked until tutorial reaches 11. Mode 0 sells all entries of this gear
    /// type, mode 8 toggles the recipe's selected material, and equip modes sell the shown entry.
    /// </summary>
    public void SecondButtonClicked()
    {
        if (AF.User.tutorial < 11) { return; }
        if (DS.Mode == 0)
        {
            SellAll(int.Parse(AF.User.Storage[StorageID][0]));
        }
        else
            if (DS.Mode == 8)
            {
                if (int.Parse(AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12]) != 0)
                {   // if select
                    int selectedID = int.Parse(AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12]);
                    // Choosing the already selected material clears column 12 and hides the Auto
                    // marker on every list button. Choosing another one selects it and, when stock
                    // remains, places one unit just as ButtonClicked does.
                    if (selectedID == StorageID)
                    {
                        AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] = 0.ToString();
                        foreach (GameObject button in AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Buttons)
                        {
                            button.GetComponent<DisplayingGearButton>().Auto.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] = StorageID.ToString();
                        if (AF.User.Material[StorageID] > 0)
                        {
                            AF.User.Material[StorageID] -= 1;
                            if (AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] != 0.ToString())
                            {
                                AF.User.Material[int.Parse(AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11])] += 1;
                            }
                            AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] = StorageID.ToString();
                            AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Reset();
                            Close();
                        }
                    }
                }
                else
                {
                    // With nothing selected, the selection is saved even when stock is 0. The
                    // placement and close happen only when at least one unit is held.
                    AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][12] = StorageID.ToString();
                    if (AF.User.Material[StorageID] > 0)
                    {
                        AF.User.Material[StorageID] -= 1;
                        if (AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] != 0.ToString())
                        {
                            AF.User.Material[int.Parse(AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11])] += 1;
                        }
                        AF.User.ShopItem[AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID][11] = StorageID.ToString();
                        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Reset();
                        Close();
                    }
                }
            }
            else
                if (DS.Mode > 0 && DS.Mode <= 7 || DS.Mode == 9)
                {
                    // At tutorial step 7 selling from the equip view is blocked.
                    if (AF.User.tutorial == 7) { return; }
                    SellActionWeapon(StorageID);
                }
    }

    /// <summary>
    /// Reads the price before deleting, because DeleteGearInStorage removes the row. The list is
    /// then rebuilt at ID - 1, floored at 0, so selling row 0 or row 1 both refresh at 0.
    /// </summary>
    void SellAction(int ID)
    { // sell
        int SoldPrice = int.Parse(AF.User.Storage[ID][9]);
        AF.UI_s.DeleteGearInStorage(ID);
        AF.MC.NPC.ShowNewNPC(SoldPrice);
        if (AF.User.Storage.Count == 0)
        {
            Close();
        }
        else
        {
            int p = ID - 1;
            if (p <= 0)
            {
                p = 0;
            }
            AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().ResetStorage(p);
        }
    }

    /// <summary>
    /// Same sale as SellAction but keeps the panel open: it rebuilds the list at ButtonID - 1 and
    /// redisplays the entry of the first list button.
    /// </summary>
    void SellActionWeapon(int ID)
    { // sell
        int SoldPrice = int.Parse(AF.User.Storage[ID][9]);
        AF.UI_s.DeleteGearInStorage(ID);
        AF.MC.NPC.ShowNewNPC(SoldPrice);
        if (AF.User.Storage.Count == 0)
        {
            Close();
        }
        else
        {
            AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().ResetStorage(ButtonID - 1);
            CreatNewDisplay(DS.Buttons[0].GetComponent<DisplayingGearButton>().GearID, 0);
        }
    }

    /// <summary>
    /// Collects every storage row whose column 0 equals ID, then deletes from the highest index
    /// down, so that any shift from one deletion does not affect the indices still waiting. For
    /// example, matches at rows 2 and 5 delete row 5 first, then row 2. The summed price goes to
    /// one NPC display.
    /// </summary>
    void SellAll(int ID)
    {
        // sell all
        int SoldPrice = 0;
        List<int> SameGearID = new List<int>();
        for (int i = 0; i < AF.User.Storage.Count; i++)
        {
            if (int.Parse(AF.User.Storage[i][0]) == ID)
            {
                SameGearID.Add(i);
            }
        }
        for (int i = SameGearID.Count - 1; i >= 0; i--)
        {
            SoldPrice += int.Parse(AF.User.Storage[SameGearID[i]][9]);
            AF.UI_s.DeleteGearInStorage(SameGearID[i]);
        }

        AF.MC.NPC.ShowNewNPC(SoldPrice);
        // After the bulk removal, the storage-space and chest-full checks run before the list is
        // rebuilt at 0.
        AF.UI_s.NewSpaceMadeInStorage();
        AF.MC.CheckChestIsFull();
        if (AF.User.Storage.Count == 0)
        {
            Close();
        }
        else
        {
            AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().ResetStorage(0);
        }
    }
    /// <summary>
    /// Closes every open object tagged "Chest" (each must carry ChestOnclick), makes the sibling
    /// Background image fully transparent, and hides the storage and result panels.
    /// </summary>
    public void Close()
    {
        GameObject[] G = GameObject.FindGameObjectsWithTag("Chest");
        foreach (GameObject chest in G)
        {
            if (chest.GetComponent<ChestOnclick>().Opend)
            {
                chest.GetComponent<ChestOnclick>().Close();
            }
        }
        transform.parent.FindChild("Background").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        AF.UI_s.Storage.SetActive(false);
        AF.UI_s.Gear_result.SetActive(false);
    }
}
