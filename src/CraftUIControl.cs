/*
 * Drives the panel where the selected character works at one station, in one of two layouts.
 * ItemCode 4 is the expedition layout; any other code is the crafting layout. Reset picks the
 * layout and fills the shop item, the queue, the gear tabs and the character panel. Each station's
 * queue is the column ItemCode*4+ItemID of AF.User.CraftList: rows 0 to 9 are queue slots with row
 * 0 in progress, row 10 holds the auto-craft target, and CraftList[10][12] switches auto-crafting
 * on. DisplayingGearID is shared by most handlers, and what it holds depends on the mode.
 * Queueing, expeditions and removals change money, materials and queue rows and then redraw the
 * affected parts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CraftUIControl : MonoBehaviour
{
	public CraftControl CC;
	public Text text_title;
	public Text GearName;
	public Text UpgradeButton;
	public List<GameObject> CraftingFrame;
	public List<SpriteRenderer> CraftingGear;
	public SpriteRenderer Shop_item;
    public SpriteRenderer CraftStuff;
	public Image Bar;
	public Text StuffName;
	public List<Text> Attribute;
	public Text Cost;
	public Text StuffDetail;
	public SpriteRenderer GearSprite;
	public Image SkillImage;
	public List<Text> GearInfo;
	public List<Text> Material;
	public List<Text> MaterialNeed;
	public List<SpriteRenderer> MaterialDis;
	/// <summary>
	/// Picks the station kind. 4 selects the expedition layout, 3 reads gear from AF.User.Storage
	/// and Temp rows, and 0 to 3 choose which attribute is highlighted.
	/// </summary>
	public int ItemCode;
	/// <summary>
	/// Row of AF.User.ShopItem for this station, and the second part of the queue column
	/// ItemCode*4+ItemID.
	/// </summary>
	public int ItemID;
	private int skillID;
	public List<GameObject> CraftTab;
	public List<SpriteRenderer> CraftTab_sprite;
	public DisplayAvailableGear AvailableGearDisplay;
	public Image Raise;
	public Text StuffExplain;
	/// <summary>
	/// The gear code of the selected tab, stored by ResetGearTab so that SetAuto can redraw the
	/// same list.
	/// </summary>
	public int DisplayingGearCode;
	/// <summary>
	/// A gear ID in normal crafting, a Storage index when ItemCode is 3, and an expedition code
	/// after Button_AdvantureDetail. Reset sets it to -1 to mean nothing is selected.
	/// </summary>
	public int DisplayingGearID;
	public GameObject CraftButton;
	public GameObject AutoButton;
	public GameObject element;
	public GameObject CraftUIthings;
	public GameObject AdvantureUIthings;
	public List<Image> Advanture_display;
	public List<Image> Advanture_enemy;
	public List<Image> Advanture_material;
	public GameObject NewAvailebleAdvanture;
	public List<Text> Advanture_text;
	public List<GameObject> Signs;
	public List<GameObject> AdvantureAssistItems;
	public GameObject waitingBar;
	public GameObject AdvButton0;
	public GameObject AdvButton1;
	/// <summary>
	/// Gear IDs of the up to three material slots, written by DisplayMaterial and read by
	/// DisplayMaterialResource by slot index. Unused slots hold 0.
	/// </summary>
	public int[] materialDisplayingID = new int[3];
	void Update()
	{
		// Runs every frame, so the progress bar follows CC.craft_rate without any other call.
		// Unity clamps fillAmount to the range 0 to 1.
		Bar.fillAmount = CC.craft_rate;
	}
	public void Reset()//when the user is chose in UserControl
	{
        // Clears the selection so that handlers such as DisplayGear or ShowSkillInfo do not act on
        // an ID left over from the previous character.
        DisplayingGearID = -1;
		if(ItemCode == 4)
		{
			waitingBar.SetActive(false);
			CraftUIthings.SetActive(false);
			AdvantureUIthings.SetActive(true);
			// All three sub-panels are hidden first, then only the character panel is shown again,
			// so a gear or expedition panel left open does not stay visible.
			SetAllSubFramDisable();
			AF.UI_s.Craft_stuff.SetActive(true);
			DisplayShopItem();
			DisplayStuff();
			if(AF.MC.AdvantureAuto){
                // With auto-expedition on, the main button shrinks from 134 to 65 wide to make
                // room for the second button.
                AdvButton0.GetComponent<RectTransform>().sizeDelta = new Vector2(65, 30);
                AdvButton1.SetActive(true);
			}else{
				AdvButton0.GetComponent<RectTransform>().sizeDelta = new Vector2(134, 30);
				AdvButton1.SetActive(false);
			}
			DisplayAvailableAdvanture();
		}else{
			waitingBar.SetActive(true);
			CraftUIthings.SetActive(true);
			AdvantureUIthings.SetActive(false);
			SetAllSubFramDisable();
			AF.UI_s.Craft_stuff.SetActive(true);
			DisplayShopItem();
			DisplayCraftingGears();
			DisplayAvailableTabs();
			DisplayStuff();
		}
		// Tutorial stages 3 and 9 open their tutorial pages when this panel opens.
		if(AF.User.tutorial == 3){
			AF.MC.SetTutorUI(7);
            AF.MC.SetTutorUI(6);
		}else if(AF.User.tutorial == 9){
            AF.MC.SetTutorUI(24);
            AF.MC.ShowTutorial(25, 31);
		}
	}
	void DisplayShopItem() {
		
		// The stored level is 1-based. For example, ItemCode 2 with a stored level of 2 gives
		// Level 1 and GearID 1101+1+8 = 1110.
		int Level = int.Parse(AF.User.ShopItem[ItemID][ItemCode]) - 1;
		int GearID = 1101 + Level + ItemCode * 4;
		text_title.text = AF.Sys.Gear[GearID][1 + AF.LanguageSetting];
		Shop_item.sprite = AF.item.GearList[GearID];
		UpgradeButton.text = AF.MC.GetString(19);
		// The upgrade button is disabled once Level exceeds 1, which means a stored level of 3 or
		// higher.
		if(Level > 1){
			UpgradeButton.text = AF.MC.GetString(26);
			UpgradeButton.transform.parent.GetComponent<Button>().interactable = false;
		}else{
			UpgradeButton.transform.parent.GetComponent<Button>().interactable = true;
		}
	}

	public void ShowShopItemUpgradeUI() {
		AF.UI_s.ShopItemUpgrade.SetActive(true);
		// Reset runs after the panel is activated so that the panel fills itself on first display.
		AF.UI_s.ShopItemUpgrade.GetComponent<ShopItemUpgrade>().Reset();
	}

	public void DisplayCraftingGears()//Display the Gears which are crafting
	{
		// Every frame and sprite is cleared first, so slots emptied since the last draw do not
		// keep old icons. Frame 0 is always shown, with the placeholder name.
		foreach(GameObject Frame in CraftingFrame) {
			Frame.SetActive(false);
		}
		foreach(SpriteRenderer Gear in CraftingGear) {
			Gear.sprite = null;
		}
		CraftingFrame[0].SetActive(true);
		GearName.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 23);
		// Slots 0 to 8 are drawn, and row 9 is never shown here.
		for(int i = 0; i <= 8; i++)
		{
			if(ItemCode == 3)
			{
				int MagicLevel = 0;
                int CraftingID = 0;
				// Empty slots are skipped here, while the other branch stops at the first empty
				// slot.
				if(int.Parse(AF.User.CraftList[i][ItemCode * 4 + ItemID]) != 0)
				{
					// When the in-progress slot has finished (rate at least 1), the magic level
					// comes from Temp row (ItemCode-1)*4+ItemID, column 5, minus one.
					if(i == 0 && CC.craft_rate >= 1)
					{
                        CraftingID = (ItemCode - 1) * 4 + ItemID;
                        MagicLevel = int.Parse(AF.User.Temp[CraftingID][5]) -1;
					}else{			
						// Otherwise the queue value is a Temp row, and its column 10 maps to a
						// level by (value-1001)%6. For example, 1009 gives 8%6 = 2.
						CraftingID = int.Parse(AF.User.CraftList[i][ItemCode * 4 + ItemID]);
						MagicLevel = int.Parse(AF.User.Temp[CraftingID][10]);
						MagicLevel = (MagicLevel - 1001)%6;
					}
					GearClass MyGear = new GearClass();
					AF.UI_s.PutTempInGear(ref MyGear, CraftingID);
					if(i == 0){
						GearName.text = AF.fomula.GearNameGenerater(MyGear);
					}
                    CraftingFrame[i].SetActive(true);   
                    CraftingGear[i].sprite = AF.item.GearList[MyGear.gearID];
					CraftingGear[i].GetComponent<SpriteOutline>().enabled = true;
					// Unity Color channels run from 0 to 1, so the color components stored as 0 to
					// 255 are divided by 255.
					CraftingGear[i].GetComponent<SpriteOutline>().color = AF.MagicColor[MagicLevel] / 255;
					
					// Only slots after the first get a GearID for their click handler.
					if(i != 0){
						CraftingFrame[i].GetComponent<CraftingGearOnclick>().GearID = CraftingID;
					}
				}            
			}else{
				int GearID = 0;
				if(i == 0)
				{
					CraftingFrame[0].SetActive(true);
					GearName.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 23);
				}
				if(AF.User.CraftList[i][ItemCode * 4 + ItemID] != 0.ToString()){
					GearID = int.Parse(AF.User.CraftList[i][ItemCode * 4 + ItemID]);
					if(i == 0){
						GearName.text = AF.Sys.Gear[GearID][1 + AF.LanguageSetting];
					}
				}else{
					// Stops at the first empty slot. This relies on the queue having no gaps,
					// which TakeThingsFromCraftList keeps by shifting entries down.
					return;
				}
                CraftingFrame[i].SetActive(true);   
                CraftingGear[i].sprite = AF.item.GearList[GearID];
				CraftingGear[i].GetComponent<SpriteOutline>().enabled = false;
				if(i != 0){
					CraftingFrame[i].GetComponent<CraftingGearOnclick>().GearID = GearID;
				}
			}	
		}	
	}

	private void DisplayAvailableTabs()//顯示調出的標籤
	{
		int number = 0;
		int DisplayIndex = 0;
		foreach(GameObject tab in CraftTab){
			tab.SetActive(false);
		}
		// Gear codes 1 to 11 fill visible tabs in order, skipping codes that are missing or not
		// marked "1" for this ItemCode. The tab sprite index is the code minus 1.
		for(int i = 1; i < 12; i++)
		{
			if(AF.User.CraftGearCodeAvailable[i] != null){
				if(AF.User.CraftGearCodeAvailable[i][ItemCode] == 1.ToString()){
					CraftTab[number].SetActive(true);
					CraftTab_sprite[number].sprite = AF.item.GearCode[i - 1];
					CraftTab[number].GetComponent<CraftTabOnclick>().GearCode = i;
					// Remembers the first available code so that it opens as the default tab.
					if(DisplayIndex == 0){
						DisplayIndex = i;
					}
					number++;
				}
			}	
		}
		// If no code is available, DisplayIndex stays 0, and tab 0 is still marked selected with
		// code 0.
		ResetGearTab(0, DisplayIndex);
	}

	private void DisplayStuff()
	{
		// With no character assigned, the panel shows placeholder text, hides the attributes and
		// disables the detail button. It returns before the Signs are touched.
		if(CC.stuff == null)
		{
            SetAllSubFramDisable();
            AF.UI_s.Craft_stuff.SetActive(true);
            CraftStuff.sprite = null;
			StuffName.text = AF.MC.GetString(65);
			foreach(Text Att in Attribute) {
				Att.gameObject.SetActive(false);
			}
			Raise.enabled = false;
			Cost.text = " ";
			StuffExplain.text = AF.MC.GetString(66);
			StuffDetail.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 22);
			StuffDetail.GetComponentInParent<Button>().interactable = false;
			return;
		}
        SetAllSubFramDisable();
        AF.UI_s.Craft_stuff.SetActive(true);
        CraftStuff.sprite = AF.item.Character[CC.StuffID];
		List<string> temp = AF.User.Stuff[CC.StuffID];
		StuffName.text = temp[0];
		for(int i = 0; i <= 4; i++)
		{
			Attribute[i].gameObject.SetActive(true);
			// The five attribute values sit at columns 3, 5, 7, 9 and 11 of the character row
			// (3+i*2), and their labels come from strings 315 to 319.
			Attribute[i].text = AF.MC.GetString(315 + i) + " " + int.Parse(temp[3 + i * 2]);
			if(ItemCode > 0 && ItemCode < 4)//武器、防具、飾品
			{
				// For stations 1 to 3, the highlighted attribute is ItemCode-1. Its label index
				// 315+(ItemCode-1) equals the 314+ItemCode used in the explanation, so the text
				// names the highlighted attribute.
				if(i == ItemCode - 1){
					Attribute[i].color = Color.green;
				}else{
					Attribute[i].color = Color.white;
				}
                Raise.enabled = true;
                Raise.sprite = AF.item.Raise[ItemCode-1];
				StuffExplain.text = AF.MC.GetString(314 + ItemCode) + AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 24) + "\n" + 
					AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 25) + AF.MC.GetString(314 + ItemCode);
			}else if(ItemCode == 0){//建築
				// Station 0 highlights attribute 3, and string 318 is that attribute's label
				// (315+3).
				if(i == 3){
					Attribute[i].color = Color.green;
				}else{
					Attribute[i].color = Color.white;
				}
				Raise.enabled = true;
                Raise.sprite = AF.item.Raise[3];
				StuffExplain.text = AF.MC.GetString(318) + AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 24) + "\n" + 
					AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 25) + AF.MC.GetString(318);
			}else{
				Attribute[i].color = Color.white;
				Raise.enabled = false;
				StuffExplain.text = " ";
			}
		}
		// Gear 0 is passed, so this is the base cost before any gear is chosen.
		Cost.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 21) + " " + AF.fomula.CostCalculate(CC.StuffID, 0).ToString();
		Cost.color = Color.yellow;
		StuffDetail.GetComponentInParent<Button>().interactable = true;
		StuffDetail.text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 22);

		foreach(GameObject Sign in Signs) {
			Sign.SetActive(false);
		}
		// Stations 0 to 3 each light one sign and the expedition station lights signs 0 to 4. Sign
		// 5 is lit in every case.
		switch(ItemCode){
			case 0:
				Signs[3].SetActive(true);
				break;
			case 1:
				Signs[0].SetActive(true);
				break;
			case 2:
				Signs[1].SetActive(true);
				break;
			case 3:
				Signs[2].SetActive(true);
				break;
			case 4:
				Signs[0].SetActive(true);
				Signs[1].SetActive(true);
				Signs[3].SetActive(true);
				Signs[2].SetActive(true);
				Signs[4].SetActive(true);
				break;
		}
		Signs[5].SetActive(true);
	}

	public void DisplayGear(int gearID)
	{
		// A negative ID comes from an empty slot, and it leaves the panel unchanged.
		if(gearID < 0){return;}//如果是空物件
        SetAllSubFramDisable();
        AF.UI_s.Craft_gear.SetActive(true);
        CraftButton.GetComponentInChildren<Text>().text = AF.MC.GetString(45);
        //自動功能
        if (AF.User.CraftList[10][12] == 1.ToString() && ItemCode != 3)
        {
            AutoButton.SetActive(true);
            // -999 stands for no auto target, so it never matches the non-negative gearID that
            // reaches this point.
            int temp = -999;
            if (AF.User.CraftList[10][ItemCode * 4 + ItemID] != 0.ToString())
            {
                temp = int.Parse(AF.User.CraftList[10][ItemCode * 4 + ItemID]);
            }
            // The label switches between two strings depending on whether the shown gear is
            // already this station's auto target.
            if (temp == gearID)
            {
                AutoButton.GetComponentInChildren<Text>().text = AF.MC.GetString(310);
            }
            else
            {
                AutoButton.GetComponentInChildren<Text>().text = AF.MC.GetString(309);
            }
            CraftButton.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 30);
        }
        else
        {
            AutoButton.SetActive(false);
            CraftButton.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 30);
        }
        //自動功能完

        if (ItemCode == 3)
        {
            DisplayingGearID = gearID;
            // In this mode gearID indexes Storage. Column 0 of that entry is the gear code, and
            // the other columns hold the title, the values and the owner used below.
            int gearCode = int.Parse(AF.User.Storage[gearID][0]);
            GearSprite.sprite = AF.item.GearList[gearCode];
            GearInfo[2].transform.parent.gameObject.SetActive(true);
            GearInfo[3].transform.parent.gameObject.SetActive(true);
            GearInfo[0].text = AF.Sys.ReadString("Nametitle", "ATK" + AF.Lang[AF.LanguageSetting], int.Parse(AF.User.Storage[gearID][1])) + AF.Sys.Gear[gearCode][1 + AF.LanguageSetting];
            // The same three-way split as in the normal branch decides the stat line, but here the
            // numbers come from the Storage entry rather than from Sys.Gear.
            if((gearCode >= AF.GearCode[10] && gearCode < AF.GearCode[11]) || (gearCode >= 801 && gearCode < 850)){
                GearInfo[1].text = AF.MC.GetString(int.Parse(AF.User.Storage[gearID][3]) + 314) + " + " + AF.User.Storage[gearID][4] + "\n" +AF.MC.GetString(91);
            }else if(gearCode >= AF.GearCode[7]){
                GearInfo[1].text = AF.MC.GetString(323) + " " + AF.User.Storage[gearID][3] + " - " + AF.User.Storage[gearID][4] + "\n" + AF.MC.GetString(343) + " " + AF.Sys.Gear[int.Parse(AF.User.Storage[gearID][0])][10];
            }else{
                GearInfo[1].text = AF.MC.GetString(324) + " " + AF.User.Storage[gearID][3] + " - " + AF.User.Storage[gearID][4] + "\n" + AF.MC.GetString(342) + " " + AF.Sys.Gear[int.Parse(AF.User.Storage[gearID][0])][10];
            }
            GearInfo[2].text = AF.MC.GetString(int.Parse(AF.Sys.Gear[gearCode][12]) + 314) + " " + AF.MC.GetString(11) + " lv" + int.Parse(AF.Sys.Gear[gearCode][11]);
            skillID = int.Parse(AF.Sys.Gear[gearCode][13]);
            int code = 0;
            // Thresholds are tested from the highest down, so 501 and above win over the SkillCode
            // bands. The first band that fits picks the string.
            if (skillID >= 501)
            {
                code = 346;
            }else if(skillID >= AF.SkillCode[3])
            {
                code = 15;
            }else if (skillID >= AF.SkillCode[2])
            {
                code = 14;
            }else if(skillID >= AF.SkillCode[1])
            {
                code = 13;
            }else
            {
                code = 12;
            }
            GearInfo[3].text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], code) + "\n" + AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], skillID);
            GearInfo[4].text = AF.MC.GetString(21) + " " + AF.fomula.CostCalculate(CC.StuffID, 0);
            if (gearCode >= AF.GearCode[7])
            {
                GearInfo[5].text = " ";
            }else
            {
                GearInfo[5].text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 2 + int.Parse(AF.Sys.Gear[gearCode][16]));
            }
            GearInfo[6].text = AF.MC.GetString(17) + " " + AF.User.Stuff[int.Parse(AF.User.Storage[gearID][8])][0];
            element.SetActive(true);
            element.GetComponent<Element>().GearID = gearCode;
            // Drawing elements and materials is handed to the Element component for the resolved
            // gear code. The material list from DisplayMaterial is not used in this mode.
            element.GetComponent<Element>().DisplayElementAndMaterial(element.GetComponent<Element>().ElementCode);
            SkillImage.sprite = AF.item.Skills[skillID];
            return;
        }
		// 該物件為一般武器，直接從Sys裡面拿東西出來
		//gearID如果不是一般武器而是飾品或是連動裝的話
		if(gearID < AF.GearCode[3] || (gearID >= AF.GearCode[11] && gearID < AF.GearCode[12]))
		{
			DisplayingGearID = gearID;
			GearSprite.sprite = AF.item.GearList[gearID];
			GearInfo[0].text = AF.Sys.Gear[gearID][1 + AF.LanguageSetting];
			GearInfo[1].text = AF.Sys.Gear[gearID][5 + AF.LanguageSetting];
			GearInfo[2].transform.parent.gameObject.SetActive(false);
			GearInfo[3].transform.parent.gameObject.SetActive(false);
			GearInfo[4].text = AF.MC.GetString(21) + " " + AF.fomula.CostCalculate(CC.StuffID, gearID);
			GearInfo[5].text = " ";
			GearInfo[6].text = AF.User.Material[gearID].ToString();
			DisplayMaterial(gearID);
			element.SetActive(false);
		}else{
			DisplayingGearID = gearID;
			GearSprite.sprite = AF.item.GearList[gearID];
			GearInfo[2].transform.parent.gameObject.SetActive(true);
			GearInfo[3].transform.parent.gameObject.SetActive(true);
			GearInfo[0].text = AF.Sys.Gear[gearID][1 + AF.LanguageSetting];
            // Skill gear: column 9 holds the stat value, 11 and 12 the level and attribute, 13 the
            // skill, and 14 the text shown on the last row.
            if((gearID >= AF.GearCode[10] && gearID < AF.GearCode[11]) || (gearID >= 801 && gearID < 850)){
                GearInfo[1].text = AF.MC.GetString(91);
            }else if(gearID >= AF.GearCode[7]){
                GearInfo[1].text = AF.MC.GetString(323) + " " + AF.Sys.Gear[gearID][9];
            }else{
                GearInfo[1].text = AF.MC.GetString(324) + " " + AF.Sys.Gear[gearID][9];
            }
            GearInfo[2].text = AF.MC.GetString(314 + int.Parse(AF.Sys.Gear[gearID][12])) + " " + AF.MC.GetString(11) + " lv" + int.Parse(AF.Sys.Gear[gearID][11]);
			skillID = int.Parse(AF.Sys.Gear[gearID][13]);
			SkillImage.sprite = AF.item.Skills[skillID];
			int code = 0;
			if (skillID >= 501)
            {
                code = 346;
            }else if(skillID >= AF.SkillCode[3])
            {
                code = 15;
            }else if (skillID >= AF.SkillCode[2])
            {
                code = 14;
            }else if(skillID >= AF.SkillCode[1])
            {
                code = 13;
            }else
            {
                code = 12;
            }
            GearInfo[3].text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], code) + "\n" + AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], skillID);
			GearInfo[4].text =  AF.MC.GetString(21) + " " + AF.fomula.CostCalculate(CC.StuffID, gearID);
			if (gearID >= AF.GearCode[7])
            {
                GearInfo[5].text = " ";
            }else
            {
                GearInfo[5].text = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 2 + int.Parse(AF.Sys.Gear[gearID][16]));
            }
			GearInfo[6].text = AF.MC.GetString(16) + AF.Sys.Gear[gearID][14];
			DisplayMaterial(gearID);
			element.SetActive(false);
		}
	}

	public void DisplayMaterial(int gearID)
	{
		// A new array is allocated each time, so slots left unfilled read as 0 in
		// DisplayMaterialResource.
		materialDisplayingID = new int[3];
		List<string> temp = AF.Sys.Gear[gearID];
		List<int> materialList = new List<int>();
		// Materials are stored as ID and count pairs in columns 17/18, 19/20 and 21/22. Pairs with
		// an empty ID are skipped.
		for(int i = 17; i < 23; i += 2)
		{
			if(!string.IsNullOrEmpty(temp[i]))
			{
				materialList.Add(int.Parse(temp[i]));
			}
		}
		for(int i = 0; i < 3; i++)
		{
			if(i >= materialList.Count)
			{
				MaterialDis[i].transform.parent.gameObject.SetActive(false);
				Material[i].text = null;
				MaterialNeed[i].text = null;			
			}else{
				materialDisplayingID[i] = materialList[i];
				MaterialDis[i].transform.parent.gameObject.SetActive(true);
				// If the material's name lookup fails, the error is logged with the gear and slot,
				// and the slot keeps its previous name text.
				try{
					Material[i].text = AF.Sys.Gear[materialList[i]][1 + AF.LanguageSetting];
				}catch{
					Debug.Log(gearID + " " + i);
				}
				
				MaterialNeed[i].text = AF.User.Material[materialList[i]] + "/" + temp[18 + i * 2];
				// A material the player holds too few of is shown in gray. For example, owning 2
				// against a need of 5 turns both texts gray.
				if(AF.User.Material[materialList[i]] < int.Parse(temp[18 + i * 2]))
				{
					Material[i].color = Color.gray;
					MaterialNeed[i].color = Color.gray;
				}else{
					Material[i].color = Color.white;
					MaterialNeed[i].color = Color.white;
				}
				MaterialDis[i].sprite = AF.item.GearList[materialList[i]];
			}
		}
	}
	public void ResetGearTab(int number, int GearCode)
	{
		DisplayingGearCode = GearCode;
		// Up to nine tabs are made clickable again. The empty catch absorbs indexes past the size
		// of CraftTab.
		for(int i = 0; i <= 8; i++)
		{
			
			try{
				CraftTab[i].GetComponent<Button>().interactable = true;
			}catch{}
		}
		// Disabling the chosen tab is how it is marked as selected.
		CraftTab[number].GetComponent<Button>().interactable = false;
		AvailableGearDisplay.Display(GearCode);
	}

	public void SetAllSubFramDisable()
	{
		// Hides all three sub-panels, so callers switch to one by calling this and then activating
		// that panel.
		AF.UI_s.Craft_stuff.SetActive(false);
		AF.UI_s.Craft_gear.SetActive(false);
		AF.UI_s.Craft_Advanture.SetActive(false);
	}

    public void PutThingIntoCraftList()
	{
		// Tutorial stage 3 moves to stage 4 and hides this panel, but the method still goes on to
		// queue the item.
		if(AF.User.tutorial == 3){
			AF.MC.ShowTutorial(7,8);
			AF.User.tutorial = 4;
			this.gameObject.SetActive(false);
		}
		if (CC.stuff == null)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(66), AF.MC.GetString(18));
            return;
        }
		int craftno = AF.User.craftnumber;
		// The slot at craftnumber must be empty, otherwise nothing is queued.
		if(AF.User.CraftList[craftno][ItemCode * 4 + ItemID] != 0.ToString())//If this craftno has beed used -> get out
			return;

		int UseMoney = 0;
		if(ItemCode == 3){
			UseMoney = AF.fomula.CostCalculate(CC.StuffID, 0);
		}else{
			UseMoney = AF.fomula.CostCalculate(CC.StuffID, DisplayingGearID);
		}
		// Money is checked first and only taken after the material check succeeds. A failed
		// material check therefore costs nothing.
		if(AF.MC.getmoney() < UseMoney){//If the user don't have enough money -> get out
			AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
			return;
		}
		
		if(ItemCode != 3)
		{
			if(AF.MC.CheckCraftAvialableAndReduceTheMaterial(DisplayingGearID))
			{
				AF.MC.setmoney(AF.MC.getmoney() - UseMoney);
				AvailableGearDisplay.ResetButtonsColor();
				CC.PutNewThingsIntoCraft(DisplayingGearID, 0);
				DisplayGear(DisplayingGearID);            
				DisplayCraftingGears();
			}
		}else{
			// Station 3 checks and reduces the materials of the element chosen in the Element
			// component, and passes that element to the queue.
			if(AF.MC.CheckCraftAvialableAndReduceTheMaterial(element.GetComponent<Element>().ElementID)){
				AF.MC.setmoney(AF.MC.getmoney() - UseMoney);
				CC.PutNewThingsIntoCraft(DisplayingGearID, element.GetComponent<Element>().ElementID);
				DisplayStuff();
				DisplayAvailableTabs();
				DisplayCraftingGears();
				// The Storage selection is cleared after queueing, and the tabs and character
				// panel are redrawn.
				DisplayingGearID = -1;
			}
		}
	}
    
	public void TakeThingsFromCraftList(int gearID, int MyID)
	{
		int StorageIndex = AF.User.Storage.Count;
		int TrueMaxStorage = AF.User.storage;
		// When Storage is full, a queued storage item stays in the queue.
		if(ItemCode == 3 && StorageIndex >= TrueMaxStorage)//If the storage is full -> Get Out
			return;
		int FinalCraftIndex = 0;
		// Searches rows 9 down to 0 for the last filled slot. If every row is empty,
		// FinalCraftIndex stays 0.
		for(int i = 9; i >= 0; i--)
		{
			if (AF.User.CraftList[i][ItemCode * 4 + ItemID] != 0.ToString())
            {
                FinalCraftIndex = i;
                break;
            }
		}
		if (MyID == FinalCraftIndex){
            AF.User.CraftList[MyID][ItemCode * 4 + ItemID] = 0.ToString();
        }else{
			// Later entries move down one row to fill the gap. For example, with rows 0 to 3
			// filled and MyID 1, rows 1 and 2 take the values of rows 2 and 3, and row 3 is
			// cleared.
			for(int i = MyID; i < FinalCraftIndex; i++){
				AF.User.CraftList[i][ItemCode * 4 + ItemID] = AF.User.CraftList[i+1][ItemCode * 4 + ItemID];
			}
			AF.User.CraftList[FinalCraftIndex][ItemCode * 4 + ItemID] = 0.ToString();
		}
        DisplayCraftingGears();
        //-----拿掉後將材料直接還給User-----
		if(ItemCode == 3)
		{
			for(int i = 0; i <= 1; i++)
			{
				try{
					// The gear to refund is found through column 10 of the Temp row, and two
					// material pairs are read from it. The empty catch skips any pair that cannot
					// be read.
					int Gear = int.Parse(AF.Sys.Gear[int.Parse(AF.User.Temp[gearID][10])][17 + i * 2]);
					int Need = int.Parse(AF.Sys.Gear[int.Parse(AF.User.Temp[gearID][10])][18 + i * 2]);
					AF.User.Material[Gear] += Need;
				}catch{}
			}
			AF.UI_s.PutTempInStorageMagic(gearID);
			DisplayAvailableTabs();
		}else{//一般武器飾品和童裝都是這裡
			// Normal gear refunds up to three material pairs. Pairs that are missing or not
			// numeric are skipped by the empty catch.
			for(int j = 0; j <= 2; j++)
			{
				try{
					int Gear = int.Parse(AF.Sys.Gear[gearID][17 + j * 2]);//Determain the stuff is covered
					int Need = int.Parse(AF.Sys.Gear[gearID][18 + j * 2]);//And determain how many need to recycle
					AF.User.Material[Gear] += Need;
				}catch{}                            
			}
			// Redraws the selected gear so its material counts reflect the refund.
			DisplayGear(DisplayingGearID);
		}
	}
	public void close()
	{
		gameObject.SetActive(false);
	}

	public void ShowSkillInfo()
	{
		if(ItemCode == 3)
		{
			// In Storage mode the entry's gear code is looked up first, because DisplayingGearID
			// is a Storage index.
			skillID = int.Parse(AF.Sys.Gear[int.Parse(AF.User.Storage[DisplayingGearID][0])][13]);
		}else{
			skillID = int.Parse(AF.Sys.Gear[DisplayingGearID][13]);
		}
		AF.MC.ShowOverallUI(AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], skillID),
			AF.Sys.ReadString("Skill", "detail" + AF.Lang[AF.LanguageSetting], skillID),
			AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], 18));
	}

	public void Button_StuffDetail() {
        AF.UI_s.Stuff_detail.SetActive(true);
        // stuffID is set before Reset so that the detail panel reads the current character.
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().stuffID = CC.StuffID;
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
	}

	public void Button_AdvantureDetail(int AdvCode)
	{
		// Expedition rows are AdvCode*4 plus a level from 0 to 3. A missing base row means this
		// expedition is not unlocked, and nothing happens.
		if(AF.User.Advanture[AdvCode * 4] == null)
			return;
        SetAllSubFramDisable();
	    DisplayingGearID = AdvCode;
	    AF.UI_s.Craft_Advanture.SetActive(true);
		Advanture_text[2].text = AF.Sys.ReadString("Advanture", "name" + AF.Lang[AF.LanguageSetting], AdvCode * 4);
		// The chosen level runs from 0 to 4, and 4 uses row 32+AdvCode (see AdvID).
		int Chioce = AF.User.advchoice[AdvCode];
		bool CanHit = false;
		Advanture_enemy[6].transform.parent.gameObject.SetActive(true);
		if(Chioce < 4)
		{
			for(int i = Chioce + 1; i < 4; i++)
			{
				if(AF.User.Advanture[AdvCode * 4 + i] != null)
				{
					// Any higher level whose row exists with column 0 equal to "0" turns on the
					// new-expedition badge.
					if(AF.User.Advanture[AdvCode * 4 + i][0] == 0.ToString())
					{
						CanHit = true;
					}
				}
			}			
			if(AF.User.Advanture[32 + AdvCode] != null && Chioce == 3)
			{
				if(AF.User.Advanture[32 + AdvCode][0] == 0.ToString())
				{
					CanHit = true;
				}
			}
		}
		if(CanHit)
		{
			NewAvailebleAdvanture.SetActive(true);
		}else{
			NewAvailebleAdvanture.SetActive(false);
		}
		if(Chioce < 4)
		{
			Advanture_text[3].text = AF.MC.GetString(35 + Chioce);
		}else{
			Advanture_text[3].text = AF.MC.GetString(350);
		}
		for(int i = 0; i < 7; i ++)
		{
			if(i < 5)
			{
				// Enemy slots 0 to 4 read columns 15 to 19. A positive value means the enemy is
				// shown, otherwise the slot shows the unknown sprite with ID -1.
				if(int.Parse(AF.User.Advanture[AdvID(AdvCode, Chioce)][15 + i]) > 0){
					int MyID = AF.Sys.ReadInt("Advanture", "e" + i.ToString(), AdvID(AdvCode, Chioce));
					// Enemy IDs above 200 or above 100 are shifted down by that amount to index
					// the sprites. For example, 215 gives Enemys[15] and 150 gives Enemys[50],
					// while 178 is left as is.
					if(MyID > 200){
                        Advanture_enemy[i].sprite = AF.item.Enemys[MyID - 200];
                    }else if(MyID > 100 && MyID != 178){
                        Advanture_enemy[i].sprite = AF.item.Enemys[MyID - 100];
                    }else{
                        Advanture_enemy[i].sprite = AF.item.Enemys[MyID];
                    }					
					Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = MyID;
				}else{
					Advanture_enemy[i].sprite = AF.item.sprite_unknow;
					Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = -1;
				}			
			}else{
				// Boss slots 5 and 6 read columns 20 and 21. Here 178 maps to Enemys[79].
				if(int.Parse(AF.User.Advanture[AdvID(AdvCode, Chioce)][20 + i - 5]) > 0){
					int MyID = AF.Sys.ReadInt("Advanture", "boss" + (i - 5), AdvID(AdvCode, Chioce));
					if(MyID > 200){
                        Advanture_enemy[i].sprite = AF.item.Enemys[MyID - 200];
                    }else if(MyID > 100 && MyID != 178){
                        Advanture_enemy[i].sprite = AF.item.Enemys[MyID - 100];
                    }else if(MyID == 178){
						Advanture_enemy[i].sprite = AF.item.Enemys[79];
					}else{
                        Advanture_enemy[i].sprite = AF.item.Enemys[MyID];
                    }
					Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = MyID;
				}else{
					Advanture_enemy[i].sprite = AF.item.sprite_unknow;
					Advanture_enemy[i].transform.parent.GetComponent<ID>().MyID = -1;
				}
			}	
		}
		for(int i = 0; i < 14; i ++)
		{
			// Fourteen material slots read columns 1 to 14 of the expedition row, and each shown
			// slot takes its gear ID from column m0 to m13.
			if(int.Parse(AF.User.Advanture[AdvID(AdvCode, Chioce)][1 + i]) > 0)
			{
				int MyID = AF.Sys.ReadInt("Advanture", "m" + i, AdvID(AdvCode, Chioce));
				Advanture_material[i].sprite = AF.item.GearList[MyID];
				Advanture_material[i].transform.parent.GetComponent<ID>().MyID = MyID;
			}else{
				Advanture_material[i].sprite = AF.item.sprite_unknow;
				Advanture_material[i].transform.parent.GetComponent<ID>().MyID = -1;
			}
		}		
		Advanture_text[4].text = AF.MC.GetString(39);
        // The go button is disabled while the character is crafting.
        if (CC.crafting)
        {
            Advanture_text[4].transform.parent.GetComponent<Button>().interactable = false;
        }else
        {
            Advanture_text[4].transform.parent.GetComponent<Button>().interactable = true;
        }
		// Level 4 hides the seventh enemy slot.
		if(Chioce == 4)
		{
			Advanture_enemy[6].transform.parent.gameObject.SetActive(false);
		}
    }

	public void DisplayAvailableAdvanture()
	{
		UpdataAdvantureState();
	}

	/// <summary>
	/// The level button steps to the next unlocked level of the shown expedition.
	/// </summary>
	public void ChangeAdvantureLevel()
	{
		for(int i = 1; i <= 5; i++)
		{
			int level = (AF.User.advchoice[DisplayingGearID] + i) % 5;
			if(AF.User.Advanture[AdvID(DisplayingGearID, level)] != null)
			{
				AF.User.advchoice[DisplayingGearID] = level;
				break;
			}
		}
		Button_AdvantureDetail(DisplayingGearID);
	}

    private int AdvID(int AdvCode, int AdvLevel)
    {
        int AdvDisplayID= 0;
        // Levels 0 to 3 map to AdvCode*4+level and level 4 maps to AdvCode+32. For example,
        // AdvCode 2 gives 11 at level 3 and 34 at level 4. The two ranges stay apart while
        // AdvCode*4+3 is below 32.
        if (AdvLevel < 4)
        {
            AdvDisplayID = AdvCode * 4 + AdvLevel;
        }
        else
        {
            AdvDisplayID = AdvCode + 32;
        }
        return AdvDisplayID;
    }

    public void UpdataAdvantureState()
	{
		Advanture_text[0].text = AF.MC.GetString(31);
        // Re-enables the go button and resets the header, then refreshes the helper item.
        Advanture_text[4].transform.parent.gameObject.GetComponent<Button>().interactable = true;
		RenewAdvantureItem();
	}

	public void RenewAdvantureItem()
	{
		// Column 11 is the equipped helper item and column 12 the item to re-equip. When column 11
		// is empty and the player still owns the column 12 item, one unit is taken from Material
		// and equipped.
		if(AF.User.ShopItem[ItemID][11] != 0.ToString()){
			Advanture_display[8].sprite = AF.item.GearList[int.Parse(AF.User.ShopItem[ItemID][11])];
			Advanture_text[5].text = AF.Sys.Gear[int.Parse(AF.User.ShopItem[ItemID][11])][1 + AF.LanguageSetting];	
		}else{
			if(AF.User.ShopItem[ItemID][12] != 0.ToString())
			{
				int MyID = int.Parse(AF.User.ShopItem[ItemID][12]);
				if(AF.User.Material[MyID] > 0)
				{
					AF.User.Material[MyID]--;
					AF.User.ShopItem[ItemID][11] = MyID.ToString();
					Advanture_display[8].sprite = AF.item.GearList[int.Parse(AF.User.ShopItem[ItemID][11])];
					Advanture_text[5].text = AF.Sys.Gear[int.Parse(AF.User.ShopItem[ItemID][11])][1 + AF.LanguageSetting];	
					return;
				}
			}
			Advanture_display[8].sprite = AF.item.sprite_unknow;
			Advanture_text[5].text = AF.MC.GetString(40);	
		}
	}

	public void ButtonAdvantureAssistItem()
	{
		AF.UI_s.Gear_result.SetActive(true);
		AF.UI_s.Storage.SetActive(true);
		AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Mode = 8;
		AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Display(0);
	}

	public void ButtonAdvantureAssistItemTakeOff()
	{
		if(AF.User.ShopItem[ItemID][11] != 0.ToString())
		{
			// This local ItemCode hides the field and holds the helper item's gear ID.
			int ItemCode = int.Parse(AF.User.ShopItem[ItemID][11]);
			AF.User.Material[ItemCode] += 1;
			AF.User.ShopItem[ItemID][11] = 0.ToString();
			if(AF.User.ShopItem[ItemID][12] != 0.ToString())
			{
				int TempItem = int.Parse(AF.User.ShopItem[ItemID][12]);
				// The re-equip entry is cleared only if it names this same item, so
				// RenewAdvantureItem will not put it straight back.
				if(TempItem == ItemCode)
				{
					AF.User.ShopItem[ItemID][12] = 0.ToString();
				}
			}
			// Reset redraws the panel, and in expedition mode that also refreshes the helper item.
			Reset();
		}
	}

	public void GotoAdvanture()
	{
		if(CC.stuff == null){
			AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(66), AF.MC.GetString(18));
			return;
		}
		// Before tutorial stage 9, nothing happens unless the tutorial window was closed by hand.
		if(AF.User.tutorial < 9)
		{
			if(!AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose)
			{
				return;
			}
		}

		int CraftCost = AF.fomula.CostCalculate(CC.StuffID, 0);
		if(AF.MC.getmoney() < CraftCost){
			AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
			return;
		}
		AF.MC.setmoney(AF.MC.getmoney() - CraftCost);

		// DisplayingGearID holds the expedition code stored by Button_AdvantureDetail, combined
		// here with the saved level choice.
		int AdvCode = DisplayingGearID;
		int AdvLevel = AF.User.advchoice[AdvCode];
		CC.SetAdvanture(AdvID(AdvCode, AdvLevel));
		close();
	}
	
	public void GotoAdvantureAuto()
	{
		if(CC.stuff == null){
			AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(66), AF.MC.GetString(18));
			return;
		}
		if(AF.User.tutorial < 9)
		{
			if(!AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose)
			{
				return;
			}
		}

		int CraftCost = AF.fomula.CostCalculate(CC.StuffID, 0);
		if(AF.MC.getmoney() < CraftCost){
			AF.MC.ShowOverallUI(AF.MC.GetString(45), AF.MC.GetString(174), AF.MC.GetString(18));
			return;
		}
		AF.MC.setmoney(AF.MC.getmoney() - CraftCost);

		int AdvCode = DisplayingGearID;
		int AdvLevel = AF.User.advchoice[AdvCode];
		// The same steps as GotoAdvanture, but the chosen row is also stored in
		// UI_advanture.AutoCode for this ItemID.
		AF.UI_s.Adv_UI.GetComponent<UI_advanture>().AutoCode[ItemID] = AdvID(AdvCode, AdvLevel);
		CC.SetAdvanture(AdvID(AdvCode, AdvLevel));
		close();
	}

	public void ShowSignTutor(int i)
	{
		int gearID = DisplayingGearID;
		if(i == 5)
		{
			if(gearID < AF.GearCode[3] || (gearID >= AF.GearCode[11] && gearID < AF.GearCode[12])){
				// The message string is 219+i. For example, sign 2 shows string 221.
				AF.MC.ShowOverallUI(AF.MC.GetString(225), AF.MC.GetString(219 + i), AF.MC.GetString(74));
			}
		}
		AF.MC.ShowOverallUI(AF.MC.GetString(225), AF.MC.GetString(219 + i), AF.MC.GetString(74));
	}

    public void SetAuto()
    {
        // When the auto flag is "0", auto-crafting is off and the call does nothing.
        if (AF.User.CraftList[10][12] == 0.ToString())
            return;
        // Choosing the current auto target again clears it. CheckAuto runs after row 10 is written
        // so the controller sees the new value.
        if (CC.Auto == DisplayingGearID)
        {
            AF.User.CraftList[10][ItemCode * 4 + ItemID] = 0.ToString();
            CC.CheckAuto();
            AvailableGearDisplay.Display(DisplayingGearCode);
            DisplayGear(DisplayingGearID);
        }else
        {
            AF.User.CraftList[10][ItemCode * 4 + ItemID] = DisplayingGearID.ToString();
            CC.CheckAuto();
            // When the queue is empty, the new target is queued right away through
            // PutThingIntoCraftList, which charges money and materials as usual.
            if ( AF.User.CraftList[0][ItemCode * 4 + ItemID] == 0.ToString())
            {
                PutThingIntoCraftList();
            }
            AvailableGearDisplay.Display(DisplayingGearCode);
            DisplayGear(DisplayingGearID);
        }
    }

    public void DisplayMaterialResource(int ID)
    {
        // ID is a material slot from 0 to 2, turned into a gear ID through the array filled by
        // DisplayMaterial.
        int gearID = materialDisplayingID[ID];
        List<int> UList = new List<int>();//高等級我方項目總表
        // Collects every expedition row that lists this material in columns m0 to m13, without
        // duplicates, then sorts them.
        for (int j = 0; j <= 13; j++)
        {
            List<int> UTempList = new List<int>();
            UTempList = AF.Sys.ReadID("Advanture", "m" + j.ToString(), gearID);
            if (UTempList != null)
            {
                foreach (int advItem in UTempList)
                {
                    if (!UList.Contains(advItem))
                    {
                        UList.Add(advItem);
                    }
                }
            }
        }
        UList.Sort();
        // A null advString marks that nothing has been written yet, so the newline separator is
        // added only between entries.
        string advString = null;
        //高等級我方項目搜索完畢
        //開始搜尋低等級我方項目
		foreach (int advItem in UList)
		{
            // Only rows below 32 (levels 0 to 3) are listed. The level is the row number modulo 4,
            // so row 9 is level 1 with label string 36.
            if (advItem < 32)
            {
                if (advString != null)
                    advString += "\n";
                int tempInt = advItem % 4;
                string AdvL = null;
                if (advItem >= 32)
                {
                    AdvL = AF.MC.GetString(350);
                }else
                {
                    if (tempInt <= 1)
                        AdvL = AF.MC.GetString(35 + tempInt);
                    else
                        AdvL = AF.MC.GetString(35 + tempInt);
                }
                advString += AF.Sys.ReadString("Advanture", "name" + AF.Lang[AF.LanguageSetting], advItem) + " " + AdvL;
            }            
        }
        //搜索完畢

        //開始搜索敵人
        UList = new List<int>();//清除列表
        // Enemies that drop the material come from columns item0 to item2, without duplicates and
        // sorted.
        for (int j = 0; j <= 2; j++)
        {
            List<int> UTempList = new List<int>();
            UTempList = AF.Sys.ReadID("enemy", "item" + j.ToString(), gearID);
            if (UTempList != null)
            {
                foreach (int advItem in UTempList)
                {
                    if (!UList.Contains(advItem))
                    {
                        UList.Add(advItem);
                    }
                }
            }
        }
        UList.Sort();
        foreach (int advItem in UList)
        {
            if (advString != null)
                advString += "\n";
            int index = 0;
            // IDs of 200 and above get one label, 100 to 199 get the pair 37/38, and lower IDs get
            // 35/36.
            if (advItem >= 200)
            {
                index = 2;
            }else if(advItem >= 100)
            {
                index = 1;
            }
            string ULevel = null;
            if (index == 0)
            {
                ULevel = AF.MC.GetString(35) + "/" + AF.MC.GetString(36);
            }else if(index == 1){
                ULevel = AF.MC.GetString(37) + "/" + AF.MC.GetString(38);
            }else
            {
                ULevel = AF.MC.GetString(350);
            }

            advString += AF.Sys.ReadString("enemy", "name" + AF.Lang[AF.LanguageSetting], advItem) + " " + ULevel;
        }
        //敵人搜索完畢


        //如果這個材料是可製造的
        if(!string.IsNullOrEmpty(AF.Sys.Gear[gearID][0])){
            int MagicCode = int.Parse(AF.Sys.Gear[gearID][0]);
            if (advString != null)
            advString += "\n";
            switch (MagicCode)
            {
                case 0:
                    advString += AF.Sys.Gear[1101][1 + AF.LanguageSetting];
                    break;
                case 1:
                    advString += AF.Sys.Gear[1105][1 + AF.LanguageSetting];
                    break;
                case 2:
                    advString += AF.Sys.Gear[1109][1 + AF.LanguageSetting];
                    break;
            }
            // A Unity rich-text color tag marks whether this material can be crafted right now.
            if(!AF.User.CraftAvailable[gearID]){//如果該物件不可製造
                advString += " <color=#a52a2aff>" + AF.MC.GetString(356) + "</color>";
            }else{//如果該物件可以製作
                advString += " <color=#008000ff>" + AF.MC.GetString(355) + "</color>";
            }
        }
        // If no source was found, advString is still null when it is passed to the dialog.
        AF.MC.ShowOverallUI(AF.MC.GetString(354), advString, AF.MC.GetString(18));
    }
}
