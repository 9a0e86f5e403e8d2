/*
 * Forwards a click to ShopItemUpgrade.Upgrade with the gear id and level stored on this button.
 */
using UnityEngine;

public class ShopItemUpgrade_button : MonoBehaviour {
    public int GearID;
    public int level;
    
	public void click() 
    {
        AF.UI_s.ShopItemUpgrade.GetComponent<ShopItemUpgrade>().Upgrade(GearID, level);
    }
}
