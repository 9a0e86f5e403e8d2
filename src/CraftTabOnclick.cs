/*
 * Forwards a craft tab click, with this tab's Order and GearCode, to the craft UI.
 */
using UnityEngine;

public class CraftTabOnclick : MonoBehaviour
{
    public void Onclick()
    {
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ResetGearTab(Order, GearCode);
    }
    public int GearCode; //type1 - 9
    public int Order;
}
