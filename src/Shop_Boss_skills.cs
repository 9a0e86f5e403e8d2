/*
 * Lists seven boss skills with the name, detail and price of their next level, scrolls the list by
 * wheel or drag, and sells the next level. Skills 0–4 are leveled: a stored value of -1 means not
 * owned, and 0–3 are owned levels. Skill 5 is a one-time purchase stored in bossskills[5], and
 * skill 6 is a one-time purchase stored as a flag in CraftList[10][12]. OnEnable calls Reset to
 * fill the rows, and Purchase calls it again after every successful sale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Shop_Boss_skills : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public List<Text> Skill_name;
    public List<Text> Skill_detail;
    public List<Text> Price;
    public GameObject Scrollbar;
    /// <summary>
    /// MyPositionY is the list's base y. This class leaves MyPositionX at its default of 0, so the
    /// list is always placed at x 0.
    /// </summary>
    private float MyPositionY = 106f;
    private float MyPositionX ;
    private bool Scrollable;
    private float DragFromY;
    private float scroll; 




    // Update is called once per frame
    void Update()
    {
        if (!Scrollable)
        {
            return;
        }
        scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll > 0)
        {
            // The wheel step is scaled by list height. An 800-high list gives a = 8, so a 0.1
            // wheel tick lowers the scrollbar value by 0.0125.
            float a = this.gameObject.GetComponent<RectTransform>().sizeDelta.y / 100;
            Scrollbar.GetComponent<Scrollbar>().value -= (scroll / a);
        }
        else if (scroll < 0)
        {
            float a = this.gameObject.GetComponent<RectTransform>().sizeDelta.y / 100;
            Scrollbar.GetComponent<Scrollbar>().value -= (scroll / a);

        }

        // A scrollbar value of 0 places the list at y 106, and a value of 1 raises it by its
        // height minus 160. z is fixed at 90.
        transform.position = new Vector3(MyPositionX, MyPositionY + Scrollbar.GetComponent<Scrollbar>().value * (this.gameObject.GetComponent<RectTransform>().sizeDelta.y - 160), 90);

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        DragFromY = eventData.position.y;

    }

    public void OnDrag(PointerEventData eventData)
    {
        Scrollbar sb = Scrollbar.GetComponent<Scrollbar>();
        // The offset is measured from the last drag event. With height 645, dragging 80 px upward
        // adds 80/400 = 0.2.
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
        // Row i shows skill Card[i], so skill 4 appears first. Each skill has four table rows, at
        // Card*4 + level.
        int[] Card = new int[] { 4, 0, 1, 2, 3};
        for (int i = 0; i < 5; i++)
        {

            bool Available = true;
            int level = 0;
            if (AF.User.bossskills[Card[i]] < 0)
            {
                Available = false;
            }
            else
            {
                // Level is the next level to buy. A stored 3 gives 4, which marks the skill as
                // maxed: the row shows its last entry, row Card*4+3, with name row 7 of
                // Shop_item_purchase in place of a price and the button disabled.
                level = AF.User.bossskills[Card[i]] + 1;
                if(level == 4)
                {
                    Available = true;
                }
                else
                {
                    Available = false;
                }

            }


            if (Available)
            {
                Skill_name[i].text = AF.Sys.ReadString("Skill_boss", "name" + AF.Lang[AF.LanguageSetting], Card[i] * 4 + 3);
                Skill_detail[i].text = AF.Sys.ReadString("Skill_boss", "detail" + AF.Lang[AF.LanguageSetting], Card[i] * 4 + 3);
                Price[i].text = AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 7);
                Price[i].transform.parent.GetComponent<Button>().interactable = false;
            }
            else
            {
                Skill_name[i].text = AF.Sys.ReadString("Skill_boss", "name" + AF.Lang[AF.LanguageSetting], Card[i] * 4 + level);
                Skill_detail[i].text = AF.Sys.ReadString("Skill_boss", "detail" + AF.Lang[AF.LanguageSetting], Card[i] * 4 + level);
                Price[i].text = AF.Sys.ReadInt("Skill_boss", "price", Card[i] * 4 + level).ToString();
                Price[i].transform.parent.GetComponent<Button>().interactable = true;
            }
            // Until tutorial step 50, the buttons of these rows are disabled whatever their state.
            if (AF.User.tutorial < 50)
            {
                Price[i].transform.parent.GetComponent<Button>().interactable = false;
            }

        }

        bool Available2 = true;

        if (AF.User.bossskills[5] < 0)
        {
            Available2 = false;
        }
        else
        {
            Available2 = true;
        }

        if (Available2)
        {
            Skill_name[5].text = AF.Sys.ReadString("Skill_boss", "name" + AF.Lang[AF.LanguageSetting], 20);
            Skill_detail[5].text = AF.Sys.ReadString("Skill_boss", "detail" + AF.Lang[AF.LanguageSetting], 20);
            Price[5].text = AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 7);
            Price[5].transform.parent.GetComponent<Button>().interactable = false;
        }
        else
        {
            Skill_name[5].text = AF.Sys.ReadString("Skill_boss", "name" + AF.Lang[AF.LanguageSetting], 20);
            Skill_detail[5].text = AF.Sys.ReadString("Skill_boss", "detail" + AF.Lang[AF.LanguageSetting], 20);
            Price[5].text = AF.Sys.ReadInt("Skill_boss", "price", 20).ToString();
            Price[5].transform.parent.GetComponent<Button>().interactable = true;
        }

        Available2 = true;

        // Skill 6 counts as owned once CraftList[10][12] holds anything other than "0".
        if (AF.User.CraftList[10 ][12]  == 0.ToString())
        {
            Available2 = false;
        }
        else
        {
            Available2 = true;
        }

        if (Available2)
        {
            Skill_name[6].text = AF.Sys.ReadString("Skill_boss", "name" + AF.Lang[AF.LanguageSetting], 21);
            Skill_detail[6].text = AF.Sys.ReadString("Skill_boss", "detail" + AF.Lang[AF.LanguageSetting], 21);
            Price[6].text = AF.Sys.ReadString("Shop_item_purchase", "name" + AF.Lang[AF.LanguageSetting], 7);
            Price[6].transform.parent.GetComponent<Button>().interactable = false;
        }
        else
        {
            Skill_name[6].text = AF.Sys.ReadString("Skill_boss", "name" + AF.Lang[AF.LanguageSetting], 21);
            Skill_detail[6].text = AF.Sys.ReadString("Skill_boss", "detail" + AF.Lang[AF.LanguageSetting], 21);
            Price[6].text = AF.Sys.ReadInt("Skill_boss", "price", 21).ToString();
            Price[6].transform.parent.GetComponent<Button>().interactable = true;
        }

        if (AF.User.tutorial < 50)
        {
            Price[5].transform.parent.GetComponent<Button>().interactable = false;
            Price[6].transform.parent.GetComponent<Button>().interactable = false;
        }

    }

    public void Purchase(int itemID)
    {
        // Skills 5 and 6 use price rows 15+itemID, which are 20 and 21, matching the rows Reset
        // shows.
        if (itemID == 5)
        {
            if (AF.User.bossskills[itemID] >= 0)
                return;

            int _cost = AF.Sys.ReadInt("Skill_boss", "price", 15 + itemID);

            if (AF.MC.getmoney() < _cost)
                return;
            AF.MC.setmoney(AF.MC.getmoney() - _cost);
            AF.User.bossskills[itemID] = 0;
            Reset();
            return;
        }
        else if (itemID == 6)
        {
            if (AF.User.CraftList[10][12] != 0.ToString())
                return;

            int _cost = AF.Sys.ReadInt("Skill_boss", "price", 15 + itemID);

            if (AF.MC.getmoney() < _cost)
                return;
            AF.MC.setmoney(AF.MC.getmoney() - _cost);
            AF.User.CraftList[10][12] = 1.ToString();
            Reset();
            return;
        }

        
        // An unowned skill (-1) buys level 0; otherwise the stored level plus one is bought. The
        // stored value then becomes the level just bought.
        int level = 0;
        if (AF.User.bossskills[itemID] < 0)
        {
            level = 0;
        }
        else
        {
            level = AF.User.bossskills[itemID] + 1;
        }
        int cost = AF.Sys.ReadInt("Skill_boss", "price", itemID * 4 + level);

        if (AF.MC.getmoney() < cost)
            return;
        AF.MC.setmoney(AF.MC.getmoney() - cost);
        AF.User.bossskills[itemID] = level;

        //특수
        if (itemID == 4)
        {
            // Skill 4 sets the craft number to twice the new level plus two: level 0 gives 2, and
            // level 3 gives 8.
            AF.User.craftnumber = (level + 1) * 2;
        }
        Reset();
    }
}
