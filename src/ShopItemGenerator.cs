/*
 * Builds the shop: each station (Items by ItemCode: 0 furnace, 1 forge, 2 handwork, 3 magic,
 * 4 horse, 5 storage chest) of each shop slot stands at Locators[ItemID * 6 + ItemCode], showing
 * the sprite of its level, and each worker (Stuffs by stuff id) stands at its station's drop point.
 * Start rebuilds the saved shop from AF.User.ShopItem; purchases and upgrades call CreateItem,
 * MainControl puts workers in and takes them out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemGenerator : MonoBehaviour
{
	public List<GameObject> Items;
	public List<GameObject> Locators;
	public List<GameObject> Stuffs;
	GameObject[] ShopItems = new GameObject[24];

	void Start()
	{
		for (int i = 0; i < 4; i++)
		{
			if (AF.User.ShopItem[i] == null) { continue; }
			for (int j = 0; j < 6; j++)
			{
				if (AF.User.ShopItem[i][j] != 0.ToString()) { CreateItem(j, i, false); }
			}
			for (int j = 0; j < 5; j++)
			{
				if (AF.User.ShopItem[i][6 + j] != 0.ToString()) { CreateStuffInShop(i, j); }
			}
		}
	}

	/// <summary>
	/// Builds (or, after an upgrade or a larger storage, rebuilds) the station; an upgraded
	/// station's worker is placed again at the new one.
	/// </summary>
	public void CreateItem(int itemCode, int itemID, bool upgrade)
	{
		GameObject old = ShopItems[itemID * 6 + itemCode];
		if (old != null)
		{
			if (upgrade && old.GetComponent<CraftControl>().stuff != null)
			{
				Destroy(old.GetComponent<CraftControl>().stuff);
			}
			Destroy(old);
		}
		GameObject item = Instantiate(Items[itemCode], Locators[itemID * 6 + itemCode].transform.position, Quaternion.identity);
		ShopItems[itemID * 6 + itemCode] = item;
		int level = int.Parse(AF.User.ShopItem[itemID][itemCode]);
		if (itemCode == 5)
		{
			item.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[1120 + level];
			AF.MC.CheckChestIsFull();
			return;
		}
		item.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[1100 + itemCode * 4 + level];
		item.GetComponent<CraftControl>().ItemCode = itemCode;
		item.GetComponent<CraftControl>().ItemID = itemID;
		if (upgrade && AF.User.ShopItem[itemID][6 + itemCode] != 0.ToString())
		{
			CreateStuffInShop(itemID, itemCode);
		}
	}

	public void CreateStuffInShop(int itemID, int itemCode)
	{
		int stuffID = int.Parse(AF.User.ShopItem[itemID][6 + itemCode]);
		GameObject stuff = Instantiate(Stuffs[stuffID], Vector3.zero, Quaternion.identity);
		stuff.GetComponent<StuffDrag>().StuffID = stuffID;
		stuff.GetComponent<StuffDrag>().Dragable = true;
		stuff.GetComponent<StuffDrag>().LocateStuff(ShopItems[itemID * 6 + itemCode]);
	}

	public void RedrewStuffFromShop(int stuffID, int itemID, int itemCode)
	{
		CraftControl CC = ShopItems[itemID * 6 + itemCode].GetComponent<CraftControl>();
		CC.StopWorking();
		Destroy(CC.stuff);
		CC.stuff = null;
		AF.MC.ResetCraftTables();
	}
}
