/*
 * Sells production items and storage space in nine rows. Rows 0–4 are items 0–4, and rows 5–8
 * build or enlarge the storage of slots 0–3. Ownership lives in AF.User.ShopItem, indexed first by
 * slot 0–3 and then by column; each slot is a list of 13 strings in which "0" means not owned, and
 * column 5 holds the storage level counting from 1. OnEnable calls Reset to price the rows from
 * the Shop_item_purchase table and apply tutorial locks. Purchase spends money, records ownership,
 * creates the item through ShopItemGenerator, advances the tutorial and calls Reset again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Shop_item_purchase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public List<Text> Descriptions;
    public List<Text> Prices;
    public List<Button> Buttons;
    public List<Image> Displays;
    public GameObject Scrollbar;
    /// <summary>
    /// MyPositionY is the list's base y. MyPositionX is never assigned here, so x stays 0.
    /// </summary>
    private float MyPositionY = 106f;
    private float MyPositionX;
    private bool Scrollable;
    private float DragFromY;
    private float scroll; 



    // Update is called once per frame
    void Update()
    {
        if(!Scrollable)
        {
            return;
        }
        scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll > 0)
        {
            // The wheel step shrinks as the list grows. A 500-high list gives a = 5, so a 0.1 tick
            // lowers the scrollbar value by 0.02.
            float a = this.gameObject.GetComponent<RectTransform>().sizeDelta.y/100;
            Scrollbar.GetComponent<Scrollbar>().value -= (scroll / a);
        }
        else if (scroll < 0)
        {
            float a = this.gameObject.GetComponent<RectTransform>().sizeDelta.y / 100;
            Scrollbar.GetComponent<Scrollbar>().value -= (scroll / a);

        }

        // A value of 0 places the list at y 106, and a value of 1 raises it by its height minus
        // 245, the same span the drag uses.
        transform.position = new Vector3(MyPositionX, MyPositionY + Scrollbar.GetComponent<Scrollbar>().value * (this.gameObject.GetComponent<RectTransform>().sizeDelta.y - 245), 90);

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        DragFromY = eventData.position.y;

    }

    public void OnDrag(PointerEventData eventData)
    {
        Scrollbar sb = Scrollbar.GetComponent<Scrollbar>();
        // The offset is measured from the last drag event, so the list follows the pointer.
        sb.value -= ((DragFromY - eventData.position.y) / (this.gameObject.GetComponent<RectTransform>().sizeDelta.y - 245));
        DragFromY = eventData.position.y;


    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    void OnEnable()
    {
        Reset();

    }

    void Reset()
    { 
        Scrollable = true;
        scroll = 0;

        for (int i = 0; i < 9; i++)
        {
            bool Available = true;
            if (i < 5)
            {
                Buttons[i].interactable = true;
                // This counts the slots that own item i. The row reads as sold out only when all
                // four slots own it. Otherwise it costs the base price times the owned count plus
                // one: a base of 100 with two slots owning it gives 300.
                int MaxIndex = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (AF.User.ShopItem[j] == null)
                    {
                        Available = false;
                    }
                    else if (AF.User.ShopItem[j][i] == 0.ToString())
                    {
                        Available = false;
                    }
                    else
                    {
                        MaxIndex++;
                    }
                }


                if (Available)
                {
                    // Sold-out rows show name and detail row 7 and disable both the row button and
                    // the price's parent button.
                    Descriptions[i].text = "<size=20>" + AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 7) + "</size>\n" + AF.Sys.ReadString("Shop_item_purchase", "detail" + AF.Lang[AF.LanguageSetting], 7);
                    Prices[i].text = AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 7);
                    Prices[i].transform.parent.GetComponent<Button>().interactable = false;
                    Buttons[i].interactable = false;
                }
                else
                {
                    Descriptions[i].text = "<size=20>" + AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], i) + "</size>\n" + AF.Sys.ReadString("Shop_item_purchase", "detail" + AF.Lang[AF.LanguageSetting], i);
                    Prices[i].text = (AF.Sys.ReadInt("Shop_item_purchase", "price", i) * (MaxIndex + 1)).ToString();

                }


            }
            else
            {
                // Storage row i belongs to slot i-5. Level -1 means not built; otherwise the level
                // is the stored value minus one.
                int level = -1;
                Buttons[i].interactable = true;
                if (AF.User.ShopItem[i-5] != null)
                {

                    if (AF.User.ShopItem[i-5][5] == 0.ToString())
                    {
                        Available = false;
                    }
                    else
                    {
                        level = int.Parse(AF.User.ShopItem[i - 5][5]) - 1;

                        // A stored value of 5 or more (level 4) is treated as maxed and shown with
                        // sprite 1125.
                        if (level >= 4)
                        {
                            Available = true;
                        }
                        else
                        {
                            Available = false;
                        }

                    }
                }
                else
                {
                    Available = false;
                }

                
                if (Available)
                {
                    Displays[i - 5].sprite = AF.item.GearList[1125];
                    Descriptions[i].text = "<size=20>" + AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 7) + "</size>\n" + AF.Sys.ReadString("Shop_item_purchase", "detail" + AF.Lang[AF.LanguageSetting], 7);
                    Prices[i].text = AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 7);
                    Prices[i].transform.parent.GetComponent<Button>().interactable = false;
                    Buttons[i].interactable = false;
                }
                else if(level == -1)
                {
                    // Unbuilt storage shows sprite 1121 and row 5's text and price.
                    Displays[i - 5].sprite = AF.item.GearList[1121];
                    Descriptions[i].text = "<size=20>" + AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 5) + "</size>\n" + AF.Sys.ReadString("Shop_item_purchase", "detail" + AF.Lang[AF.LanguageSetting], 5);
                    Prices[i].text = AF.Sys.ReadInt("Shop_item_purchase", "price", 5).ToString();
                    Prices[i].transform.parent.GetComponent<Button>().interactable = true;
                }
                else
                {
                    // Built storage below max shows the sprite of its next level and costs the row
                    // 6 price times level+1. A stored "2" gives level 1, sprite 1123 and twice the
                    // row 6 price.
                    Displays[i - 5].sprite = AF.item.GearList[1121 + level + 1]; 
                    Descriptions[i].text = "<size=20>" + AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 6) + "</size>\n" + AF.Sys.ReadString("Shop_item_purchase", "detail" + AF.Lang[AF.LanguageSetting], 6);
                    Prices[i].text = (AF.Sys.ReadInt("Shop_item_purchase", "price", 6) * (level + 1)).ToString();
                    Prices[i].transform.parent.GetComponent<Button>().interactable = true;

                }

            }

        }

        // Tutorial steps 0, 1 and 5 disable every button except the one the step needs, and that
        // one too once slot 0 already owns it.
        if (AF.User.tutorial == 0)
        {
            foreach (Button bt in Buttons)
            {
                bt.interactable = false;
            }

            Buttons[2].interactable = true;
            if (AF.User.ShopItem[0] != null)
            {
                if (AF.User.ShopItem[0][2] != 0.ToString())
                {
                    Buttons[2].interactable = false;
                }
            }
        }
        else if (AF.User.tutorial == 1)
        {

            foreach (Button bt in Buttons)
            {
                bt.interactable = false;
            }
            Buttons[5].interactable = true;
            // Precondition: slot 0 exists here. The only purchase usable at step 0, which advances
            // the step to 1, fills slot 0 first.
            if (AF.User.ShopItem[0][5] != 0.ToString())
            {
                Buttons[5].interactable = false;
            }
        }
        else if (AF.User.tutorial == 5)
        {

            foreach (Button bt in Buttons)
            {
                bt.interactable = false;
            }
            Buttons[4].interactable = true;
            if (AF.User.ShopItem[0][4] != 0.ToString())
            {
                Buttons[4].interactable = false;
            }
        }
    }

    public void Purchase(int itemID)
    {
        if (itemID < 5)
        {
            // This walks the slots in order and stops advancing at the first one that is null or
            // lacks the item, so MaxIndex counts the leading slots that own it. If slots 0 and 1
            // own it, MaxIndex is 2 and the purchase goes into slot 2.
            int MaxIndex = 0;
            for (int j = 0; j < 4; j++)
            {
                if (AF.User.ShopItem[MaxIndex] != null)
                {
                    if (AF.User.ShopItem[MaxIndex][itemID] != 0.ToString())
                    {
                        MaxIndex++;
                    }
                }
            }

            // When all four slots already own the item, nothing is charged.
            if (MaxIndex >= 4)
                return;
            int cost = AF.Sys.ReadInt("Shop_item_purchase", "price", itemID) * (MaxIndex + 1);
            if (AF.MC.getmoney() < cost)
                return;
            AF.MC.setmoney(AF.MC.getmoney() - cost);

            // A slot gets its 13-column list of "0" strings on its first purchase.
            if (AF.User.ShopItem[MaxIndex] == null)
            {
                List<string> temp = new List<string>();
                for (int i = 0; i < 13; i++)
                {
                    temp.Add(0.ToString());
                }
                AF.User.ShopItem[MaxIndex] = temp;
            }
            AF.User.ShopItem[MaxIndex][itemID] = 1.ToString();
            AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(itemID, MaxIndex, false);

        }
        else
        {

            if (AF.User.ShopItem[itemID - 5] != null)
            {
                if (AF.User.ShopItem[itemID - 5][5] != 0.ToString())
                {
                    // Enlarging: a stored value n gives level n-1, and at level 4 nothing is sold.
                    // The cost is the row 6 price times level+1; the stored value becomes n+1, and
                    // storage grows by 10.
                    int level = int.Parse(AF.User.ShopItem[itemID - 5][5]) - 1;
                    if (level >= 4)
                        return;
                    int cost = AF.Sys.ReadInt("Shop_item_purchase", "price", 6) * (level + 1);
                    if (AF.MC.getmoney() < cost)
                        return;
                    AF.MC.setmoney(AF.MC.getmoney() - cost);
                    AF.User.ShopItem[itemID -5][5] = (level + 2).ToString();
                    AF.User.storage += 10;
                    AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(5, itemID - 5, false);
                }
                else
                {
                    // Building a slot whose column 5 is "0": it is charged the row 5 price, set to
                    // "1", and storage grows by 10.
                    int cost = AF.Sys.ReadInt("Shop_item_purchase", "price", 5);
                    if (AF.MC.getmoney() < cost)
                        return;
                    AF.MC.setmoney(AF.MC.getmoney() - cost);
                    if (AF.User.ShopItem[itemID - 5] == null)
                    {
                        List<string> temp = new List<string>();
                        for (int i = 0; i < 13; i++)
                        {
                            temp.Add(0.ToString());
                        }
                        AF.User.ShopItem[itemID - 5] = temp;
                    }
                    AF.User.ShopItem[itemID - 5][5] = 1.ToString();
                    AF.User.storage += 10;
                    AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(5, itemID - 5, false);

                }
            }
            else
            {
                // A slot with no list yet gets one created, and is then built as above.
                int cost = AF.Sys.ReadInt("Shop_item_purchase", "price", 5);
                if (AF.MC.getmoney() < cost)
                    return;
                AF.MC.setmoney(AF.MC.getmoney() - cost);
                if (AF.User.ShopItem[itemID - 5] == null)
                {
                    List<string> temp = new List<string>();
                    for (int i = 0; i < 13; i++)
                    {
                        temp.Add(0.ToString());
                    }
                    AF.User.ShopItem[itemID - 5] = temp;
                }
                AF.User.ShopItem[itemID - 5][5] = 1.ToString();
                AF.User.storage += 10;
                AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(5, itemID - 5, false);

            }
            // This runs after any successful storage purchase. Failed money checks return before
            // reaching it.
            AF.UI_s.NewSpaceMadeInStorage();
        }
        // The tutorial advances only after a successful purchase, since every failed check returns
        // above. Step 0 goes to 1 and redraws so the step-1 lock applies. Steps 1 and 5 go to 2
        // and 6 and hide ShopUpgradeUI, whose OnDisable also hides its frames and Shop_new.
        if (AF.User.tutorial == 0)
        {
            AF.User.tutorial = 1;
            AF.UI_s.tutorial(0);
            AF.MC.SetTutorUI(2);
            Reset();
        }
        else if (AF.User.tutorial == 1)
        {
            AF.User.tutorial = 2;
            AF.UI_s.tutorial(1);
            AF.MC.SetTutorUI(3);
            AF.UI_s.ShopUpgradeUI.SetActive(false);
        }
        else if (AF.User.tutorial == 5)
        {
            AF.User.tutorial = 6;
            AF.UI_s.tutorial(4);
            AF.MC.SetTutorUI(13);
            AF.UI_s.ShopUpgradeUI.SetActive(false);
        }

        // Craft tables are refreshed and the rows repriced after every sale.
        AF.MC.ResetCraftTables();
        Reset();

    }
}
