/*
 * Shows stored gear or crafting materials as an eight-column grid of prefab buttons, filtered by
 * the Mode field. One entry stays highlighted, with its details sent to the CraftResult display.
 * Display destroys and rebuilds the buttons, puts a sort button in the first cell, adds locked
 * slots for unused storage capacity, sizes the panel to the rows, then highlights the requested
 * entry. ResetStorage reuses the existing buttons and only rewrites their contents, so Display
 * must run first. ModeSwitch decides which gear IDs each mode shows, and Update and the drag
 * handlers scroll the panel against a visible height of 284.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;


public class DisplayStorage : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler {
	public GameObject prefab;
	public List<GameObject>Buttons;
	public GameObject Scrollbar;

	bool Scrollable;
	float DragFromY;

	/// <summary>
	/// Mode selects the filter in ModeSwitch; Display also handles values 8 and 10 directly.
	/// </summary>
	public int Mode;
	public int GearPosition;
	public Sprite Sprite_null;
	/// <summary>
	/// Index into Buttons of the highlighted entry, set by DisplayHighlight.
	/// </summary>
	public int highlightNum;
	public GameObject SortButton;
	/// <summary>
	/// The sort button made by Display; it is kept out of Buttons, so it is destroyed separately
	/// and never highlighted.
	/// </summary>
	GameObject sort;
	float MyPositionY = 131 ;
	float MyPositionX = -233;
	/// <summary>
	/// Height of one grid row, matching the 38-unit spacing of the buttons.
	/// </summary>
	float MySizeY=38;

	void Update(){
		if (!Scrollable) {
			return;
		}
		float mouseMove = Input.GetAxis ("Mouse ScrollWheel");
		if (mouseMove > 0) {
			float catchit = (gameObject.GetComponent<RectTransform> ().sizeDelta.y / 100f);
			Scrollbar.GetComponent<Scrollbar> ().value -= mouseMove/catchit ;
		} else if (mouseMove < 0) {
			float catchit = (gameObject.GetComponent<RectTransform> ().sizeDelta.y / 100f);
			Scrollbar.GetComponent<Scrollbar> ().value -= mouseMove/catchit ;
		}

		// At value 1 the panel rises by its height minus 284; at 0 it stays at its rest y of 131.
		transform.position = new Vector3 (MyPositionX, MyPositionY + (gameObject.GetComponent<RectTransform> ().sizeDelta.y - 284) * Scrollbar.GetComponent<Scrollbar> ().value, 0);

	}

	public void OnBeginDrag(PointerEventData eventData){
		DragFromY = eventData.position.y;
	}
	public void OnDrag(PointerEventData eventData){
		
		// The distance since the last drag event is divided by the scrollable extent, then
		// subtracted from the scrollbar value, so the panel follows the pointer.
		Scrollbar.GetComponent<Scrollbar> ().value -= (DragFromY - eventData.position.y)/(gameObject.GetComponent<RectTransform>().sizeDelta.y-284);
		DragFromY = eventData.position.y;
		
	}

	public void OnEndDrag(PointerEventData eventData){
		
	}

	public void Display(int storageID){
		// A negative ID is treated as 0, so the first entry is highlighted.
		if (storageID < 0) {
			storageID = 0;
		}
		

		if (sort != null) {
			Destroy (sort);
		}

		// Mode 10 shows a message, hides the result view and returns before the old buttons are
		// cleared.
		if (Mode == 10) {
			AF.MC.ShowOverallUI (AF.MC.GetString(47), AF.MC.GetString(288), AF.MC.GetString(18));
			AF.UI_s.Gear_result.SetActive (false);
			return;
		}


		if (Mode == 1 && AF.User.tutorial == 7) {
			AF.MC.SetTutorUI (19);
			AF.MC.SetTutorUI (18);
		}
		foreach(GameObject i in Buttons){
			Destroy (i);
		}
		Buttons = new List<GameObject> ();
		transform.position = new Vector3 (MyPositionX, MyPositionY, transform.position.z);
		gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x,MySizeY); 
		Scrollable = false; //110  -38 第一排y
		// The scrollbar is zeroed as well, so a rebuilt list starts at the top.
		Scrollbar.GetComponent<Scrollbar> ().value = 0;
		int count = 0;
		int j = 0;


		int maxStorage = AF.User.Storage.Count;
		if (Mode == 8) {
			int CC = 0;
			// Column 12 of the crafting item's shop record holds a material ID unless it is "0";
			// the button for that material shows its Auto marker.
			if (AF.User.ShopItem [AF.UI_s.Craft_UI.GetComponent<CraftUIControl> ().ItemID] [12] != 0.ToString()) {
				CC = int.Parse (AF.User.ShopItem [AF.UI_s.Craft_UI.GetComponent<CraftUIControl> ().ItemID] [12]);
			}


			int bid = 0;
			// Mode 8 lists the materials with IDs from GearCode[11] up to GearCode[12] that the
			// user has more than 0 of; here GearID is the material ID, not a storage index.
			for (int i = AF.GearCode [11]; i < AF.GearCode [12]; i++) {
				if (AF.User.Material [i] > 0) {
			GameObject a = Instantiate (prefab, Vector3.zero, Quaternion.identity) as GameObject;
			Buttons.Add (a);
			a.transform.SetParent (transform);
			a.GetComponent<RectTransform> ().position = new Vector3 (-212 + j * 38, 110 + -38 * count, 90) ;

			a.GetComponent<DisplayingGearButton> ().Child.SetActive(false);
			a.GetComponent<DisplayingGearButton> ().MyImage.sprite = AF.item.GearList [i];
			a.GetComponent<DisplayingGearButton> ().GearID = i;
			a.GetComponent<DisplayingGearButton> ().buttonID = bid;
						bid++;
			
			if (CC == i) {
				a.GetComponent<DisplayingGearButton> ().Auto.gameObject.SetActive (true);
			}
			a.GetComponent<DisplayingGearButton> ().DS = this;
			j++;
			if (j == 8) {
				j = 0;
			count++;
			}
				}

	}
			// When no material is in stock, a message replaces the panel and the result view is
			// hidden.
			if (Buttons.Count == 0) {
				AF.MC.ShowOverallUI (AF.MC.GetString(47), AF.MC.GetString(41), AF.MC.GetString(18));
				AF.UI_s.Gear_result.SetActive (false);
				return;
			}
		} else {
			//add sort
			sort = Instantiate (SortButton, Vector3.zero, Quaternion.identity) as GameObject;
			sort.transform.SetParent (transform);
			// The sort button takes the first cell, so stored items start at column 1, and the
			// first one sits at (-174, 110).
			sort.GetComponent<RectTransform> ().position = new Vector3 (-212 + j * 38, 110 + -38 * count, 90) ;
			sort.GetComponent<Sort> ().ds = this;
			j++;

			int itemCount=0;
			int buttonNum = 0;
			for (int i = 0; i < maxStorage ; i++) {
				// Column 0 of a storage record is the gear ID, used both to filter and to pick the
				// sprite.
				int gearID = int.Parse (AF.User.Storage [i] [0]);

				if (ModeSwitch (gearID)) {
					itemCount++;
					GameObject a = Instantiate (prefab, Vector3.zero, Quaternion.identity) as GameObject;
					Buttons.Add (a);
					a.transform.SetParent (transform);
					a.GetComponent<RectTransform> ().position = new Vector3 (-212 + j * 38, 110 + -38 * count, 90) ;

					a.GetComponent<DisplayingGearButton> ().Child.SetActive (true);
					a.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteRenderer> ().sprite = AF.item.GearList [gearID];
					a.GetComponent<DisplayingGearButton> ().MyImage.sprite = AF.item.GearList [gearID];
					// A column 5 value above 0 outlines the icon in AF.MagicColor[value-1], scaled
					// down by 255; a value of 0 turns the outline off.
					if (int.Parse (AF.User.Storage [i] [5]) > 0) {
						a.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteOutline> ().enabled = true;
						a.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteOutline> ().color = AF.MagicColor [int.Parse (AF.User.Storage [i] [5]) - 1] / 255;
					} else {
						a.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteOutline> ().enabled = false;
					}
					// Here GearID holds the storage index i, not the gear ID.
					a.GetComponent<DisplayingGearButton> ().GearID = i;
					a.GetComponent<DisplayingGearButton> ().buttonID = buttonNum;
					buttonNum++;
					a.GetComponent<DisplayingGearButton> ().DS = this;

					j++;
				}
				// The row-wrap check runs after every storage record, matched or not, at 8
				// columns.
				if (j == 8) {
					j = 0;
					count++;
				}
			}

			int TotalStorage = AF.User.storage;
			// Unused capacity becomes disabled slots with the empty sprite; with 10 records and a
			// capacity of 16, the loop runs from 11 to 16 and makes six slots, with buttonID
			// continuing from the items.
			if (maxStorage < TotalStorage) {
				for (int i = maxStorage + 1; i <= TotalStorage; i++) {
					GameObject a = Instantiate (prefab, Vector3.zero, Quaternion.identity) as GameObject;
					Buttons.Add (a);
					a.transform.SetParent (transform);
					a.GetComponent<RectTransform> ().position = new Vector3 (-212 + j * 38, 110 + -38 * count, 90) ;
					a.GetComponent<Button> ().interactable=false;
					a.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteRenderer> ().sprite = Sprite_null;
					a.GetComponent<DisplayingGearButton> ().MyImage.sprite = Sprite_null;
					a.GetComponent<DisplayingGearButton> ().DS = this;
					a.GetComponent<DisplayingGearButton> ().buttonID = buttonNum;
					buttonNum++;
					j++;
					if (j == 8) {
						j = 0;
						count++;
					}
				}
			}
			// If nothing matched, a message is shown, with different text when the stuff detail
			// panel is open; otherwise objects tagged "Chest" are closed first. The result view is
			// then hidden and no entry is highlighted.
			if (itemCount == 0) {
				if (AF.UI_s.Stuff_detail.activeSelf) {
					AF.MC.ShowOverallUI (AF.MC.GetString(47), AF.MC.GetString(64), AF.MC.GetString(18));
				} else {
					GameObject[] chest = GameObject.FindGameObjectsWithTag ("Chest");
					foreach (GameObject a in chest) {
						a.GetComponent<ChestOnclick> ().Close ();
					}

					AF.MC.ShowOverallUI (AF.MC.GetString(47), AF.MC.GetString(115), AF.MC.GetString(18));
				}
				AF.UI_s.Gear_result.SetActive (false);
				return;
			}


		}




		// Scrolling turns on once the rows pass the visible 284: from an eighth row, even a
		// partly filled one.
		if ((count > 7) || ((count == 7) && (j != 0))) {
			Scrollbar.SetActive (true);
			Scrollable = true;
		} else {
			Scrollbar.SetActive (false);
		}

		// The height is 38 times the rows, with a partly filled last row counted in full.
		if (j > 0) {
			gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x,gameObject.GetComponent<RectTransform>().sizeDelta.y*(count+1)); 

		} else {
			gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x,gameObject.GetComponent<RectTransform>().sizeDelta.y*(count));
		}

		// storageID indexes Buttons, whose first element is the first matching item, since the
		// sort button is not in that list.
		DisplayHighlight (storageID);

	}

	/// <summary>
	/// Hides every highlight, passes the chosen button's GearID and buttonID to CraftResult, then
	/// shows that button's highlight.
	/// </summary>
	public void DisplayHighlight(int ID){

		highlightNum = ID;
		foreach (GameObject i in Buttons){
			i.GetComponent<DisplayingGearButton> ().Highlight.gameObject.SetActive(false);
		}
		AF.UI_s.Gear_result.GetComponentInChildren<CraftResult>().CreatNewDisplay (Buttons [ID].GetComponent<DisplayingGearButton> ().GearID, Buttons [ID].GetComponent<DisplayingGearButton> ().buttonID);
		Buttons [ID].GetComponent<DisplayingGearButton> ().Highlight.gameObject.SetActive (true);
	}
	/// <summary>
	/// Refills the existing buttons in order with the storage records that now pass the filter,
	/// without creating or destroying any; leftover buttons are blanked and disabled. Passing -1
	/// skips the highlight.
	/// </summary>
	public void ResetStorage(int storageID){
		int j = 0;
		List<int> GearID = new List<int> ();
		for (int i = 0; i < AF.User.Storage.Count; i++) {
			if (ModeSwitch (int.Parse (AF.User.Storage [i] [0]))) {
				GearID.Add (i);
			}
		}
		// With no matches, the result view is hidden and the buttons keep their old contents.
		if (GearID.Count == 0) {
			AF.UI_s.Gear_result.SetActive (false);
			return;
		}
		
		foreach(GameObject i in Buttons){
			if (j >= GearID.Count) {
				i.GetComponent<DisplayingGearButton> ().Child.SetActive (false);
				i.GetComponent<DisplayingGearButton> ().GearID = 0;
				i.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteRenderer> ().sprite = Sprite_null;
				i.GetComponent<DisplayingGearButton> ().MyImage.GetComponent<Image> ().sprite = Sprite_null;
				i.GetComponent<Button> ().interactable = false;
			} else {
				int gearID = int.Parse (AF.User.Storage [GearID[j]] [0]);
				i.GetComponent<Button> ().interactable = true;
				i.GetComponent<DisplayingGearButton> ().Child.SetActive (true);
				i.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteRenderer> ().sprite = AF.item.GearList [gearID];
				i.GetComponent<DisplayingGearButton> ().MyImage.sprite = AF.item.GearList [gearID];
				if (int.Parse (AF.User.Storage [GearID[j]] [5]) > 0) {
					i.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteOutline> ().enabled = true;
					i.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteOutline> ().color = AF.MagicColor [int.Parse (AF.User.Storage [GearID[j]] [5]) - 1] / 255;
				} else {
					i.GetComponent<DisplayingGearButton> ().Child.GetComponent<SpriteOutline> ().enabled = false;
				}
				i.GetComponent<DisplayingGearButton> ().GearID = GearID [j];
				i.GetComponent<DisplayingGearButton> ().DS = this;

			}
			j++;
		}

		if (storageID != -1) {
			DisplayHighlight (storageID);
		}
	}

	/// <summary>
	/// Returns whether a gear ID passes the filter for the current Mode, using entries of
	/// AF.GearCode as range bounds.
	/// </summary>
	bool ModeSwitch(int gearID){
		/*0全部，1武器，2防具，3武器防具，4全裝備，5技能書，6原料，7升等用，原料加寶石，8合金錘，
		 * 9鍊金+无老旧结构，10商店，11 addon泉水、祭壇，12 addon，13 殘骸，14田地，15碑 16採礦 17伐木 18魔法筆*/
		bool truth = false;

		switch (Mode) {
			case 0:
				truth = true;
				break;
			case 1:
				if (gearID >= AF.GearCode [3] && gearID < AF.GearCode [7]) {
					truth = true;
				} else {
					truth = false;
				}
				break;
			case 2:
				if (gearID >= AF.GearCode [7] && gearID < AF.GearCode [8]) {
					truth = true;
				} else {
					truth = false;
				}
				break;
			case 3:
				if (gearID >= AF.GearCode [7] && gearID < AF.GearCode [8]) {
					truth = true;
				} else if (gearID >= AF.GearCode [3] && gearID < AF.GearCode [7] && int.Parse (AF.Sys.Gear [gearID] [16]) == 1) {
					truth = true;
				} else {
					truth = false;
				}
				break;
			case 4:
				if (gearID < AF.GearCode [8] && gearID >= AF.GearCode [3]) {
					truth = true;
				} else {
					truth = false;
				}
				break;
			case 7:
				// Mode 7 admits IDs from GearCode[10] up to GearCode[11], plus IDs 801 to 849.
				if (((gearID < AF.GearCode [11]) && (gearID >= AF.GearCode [10])||(gearID>=801&&gearID<850))) {
					truth = true;
				} else {
					truth = false;
				}
				break;
			case 9:
				if (gearID >= AF.GearCode [3] && gearID < AF.GearCode [7] && int.Parse (AF.Sys.Gear [gearID] [16]) == 1) { //add可分解
					truth = true;
				} else {
					truth = false;
				}
				break;
			default:
				// Other modes use GearCode[Mode+3] up to GearCode[Mode+4]; Mode 5 gives
				// GearCode[8] to GearCode[9], and Mode 8 gives GearCode[11] to GearCode[12], the
				// same material range Display lists.
				if (gearID < AF.GearCode [Mode+4] && gearID >= AF.GearCode [Mode+3]) {
					truth = true;
				} else {
					truth = false;
				}
				break;
		}
		return truth;
	}
}
