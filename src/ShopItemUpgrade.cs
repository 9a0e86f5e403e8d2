/*
 * Shows the upgrade options for the shop item currently open in the craft screen, and performs an
 * upgrade. Reset reads the item's slot and code from CraftUIControl, fills up to three option
 * blocks from the gear table, and tags each block's button with its gear id. The button then calls
 * Upgrade. Upgrade uses the CraftUIControl reference that Reset stored, so Reset must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemUpgrade : MonoBehaviour
{
    public List<GameObject> Upgrades;
    public List<Text> Texts;
    public List<SpriteRenderer> Sprites;
    public List<Image> Images;
    public List<Button> Buttons;

    private CraftUIControl CUC;

    public void Reset()
    {
        CUC = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>();
        // The stored level is a string that starts at 1, so an UpgradeLevel of 0 means first
        // level. At any level other than 0 or 1, all blocks stay hidden and nothing is filled.
        int UpgradeLevel = int.Parse(AF.User.ShopItem[CUC.ItemID][CUC.ItemCode]) - 1;

        foreach (GameObject block in Upgrades)
        {
            block.SetActive(false);
        }

        if (UpgradeLevel == 0)
            Upgrades[0].SetActive(true);
        else if (UpgradeLevel == 1)
        {
            Upgrades[1].SetActive(true);
            Upgrades[2].SetActive(true);
        }
        else
            return;

        for (int i = 0; i < 3; i++)
        {
            if (Upgrades[i].activeSelf)
            {
                // Each item code owns four consecutive gear rows. For example, code 2 in block 1
                // gives 2*4+1+1+1101 = 1111.
                int gearID = CUC.ItemCode * 4 + i + 1 + 1101;
                Sprites[i].sprite = AF.item.GearList[gearID];
                // Texts holds six entries per block (name, detail, three materials, cost) and
                // Images holds four (three materials, money), hence the i*6 and i*4 offsets.
                Texts[i * 6].text = AF.Sys.Gear[gearID][1 + AF.LanguageSetting];
                Texts[i * 6 + 1].text = AF.Sys.Gear[gearID][5 + AF.LanguageSetting];

                for (int j = 0; j < 3; j++)
                {
                    // The material id and the required amount sit in paired columns 17/18, 19/20
                    // and 21/22 of the gear row.
                    int materialID = int.Parse(AF.Sys.Gear[gearID][17 + j * 2]);
                    int amount = int.Parse(AF.Sys.Gear[gearID][18 + j * 2]);
                    int have = AF.User.Material[materialID];
                    Images[i * 4 + j].sprite = AF.item.GearList[materialID];
                    Texts[i * 6 + 2 + j].text = AF.Sys.Gear[materialID][1 + AF.LanguageSetting] + " " + have.ToString() + "/" + amount.ToString();

                    if (have >= amount)
                        Texts[i * 6 + 2 + j].color = Color.white;
                    else
                        Texts[i * 6 + 2 + j].color = Color.gray;
                }

                Images[i * 4 + 3].sprite = AF.item.spriteMoney;
                Texts[i * 6 + 5].text = AF.Sys.Gear[gearID][14];

                if (AF.MC.getmoney() < int.Parse(AF.Sys.Gear[gearID][14]))
                    Texts[i * 6 + 5].color = Color.gray;
                else
                    Texts[i * 6 + 5].color = Color.white;

                Buttons[i].GetComponent<ShopItemUpgrade_button>().GearID = gearID;

            }
        }

    }

    public void Upgrade(int gearID, int itemlevel)
    {
        // Every material and the money are checked before anything is taken, so a failed check
        // returns with nothing spent.
        for (int j = 0; j < 3; j++)
        {
            int materialID = int.Parse(AF.Sys.Gear[gearID][17 + j * 2]);
            int amount = int.Parse(AF.Sys.Gear[gearID][18 + j * 2]);
            int have = AF.User.Material[materialID];
            if (have < amount)
                return;
        }

        int cost = int.Parse(AF.Sys.Gear[gearID][14]);

        if (AF.MC.getmoney() < cost)
            return;

        for (int j = 0; j < 3; j++)
        {
            int materialID = int.Parse(AF.Sys.Gear[gearID][17 + j * 2]);
            int amount = int.Parse(AF.Sys.Gear[gearID][18 + j * 2]);
            AF.User.Material[materialID] -= amount;
        }
        AF.MC.setmoney(AF.MC.getmoney() - cost);

        // The new level comes from the button's level argument, not from the stored value. The
        // item is then rebuilt, the craft screen closed and the craft tables refreshed.
        AF.User.ShopItem[CUC.ItemID][CUC.ItemCode] = (itemlevel + 1).ToString();
        AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(CUC.ItemCode, CUC.ItemID, true);
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().close();
        AF.MC.ResetCraftTables();
        this.Close();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
