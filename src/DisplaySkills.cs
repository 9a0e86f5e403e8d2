/*
 * Fills a panel with a two-column grid of buttons made from a prefab, and lets the player scroll
 * it with the mouse wheel or by dragging. The grid shows either the enemies found in a group of
 * adventure areas or the skills a character has learned or equipped. Display clears the old
 * buttons, resets the panel to one row, builds the entries, grows the panel to fit the rows, and
 * turns on the scrollbar when more than six rows are needed. Update and OnDrag then move the panel
 * vertically from the scrollbar value, so Display must run before scrolling has any effect. The
 * enemy flag on the UI_Skill component picks which list is built.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class DisplaySkills : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler {
	public GameObject prefab;
	public List<GameObject>Buttons;
	public GameObject Scrollbar;

	/// <summary>
	/// Display sets this only when the grid is taller than the visible area; while it is false,
	/// Update ignores the wheel.
	/// </summary>
	bool Scrollable;
	/// <summary>
	/// Pointer y of the last drag event, so each OnDrag applies only the distance since then.
	/// </summary>
	float DragFromY;

	/// <summary>
	/// These fields hold the panel's rest position and the height of one row; Display multiplies
	/// MySizeY by the row count to get the panel height.
	/// </summary>
	float MyPositionY = 106;
	float MyPositionX = -75;
	float MySizeY=40;


	void Update(){
		
		if (!Scrollable) {
			return;
		}
		float mouseMove = Input.GetAxis ("Mouse ScrollWheel");
		if (mouseMove > 0) {
			// The step is the wheel delta divided by a hundredth of the panel height, so taller
			// panels move less per notch; with height 400, a wheel delta of 0.1 lowers the
			// scrollbar value by 0.025.
			float catchit = (gameObject.GetComponent<RectTransform> ().sizeDelta.y/ 100f);
			Scrollbar.GetComponent<Scrollbar> ().value -= mouseMove/catchit ;
		} else if (mouseMove < 0) {
			float catchit = (gameObject.GetComponent<RectTransform> ().sizeDelta.y / 100f);
			Scrollbar.GetComponent<Scrollbar> ().value -= mouseMove/catchit ;
		}

		// Value 0 leaves the panel at its rest y of 106; value 1 raises it by the panel height
		// minus 245, so a 280-high panel shifts up by 35.
		transform.position = new Vector3 (MyPositionX, MyPositionY + (gameObject.GetComponent<RectTransform> ().sizeDelta.y - 245) * Scrollbar.GetComponent<Scrollbar> ().value, 90);
	} 

	public void OnBeginDrag(PointerEventData eventData){
		DragFromY = eventData.position.y;
	}
	public void OnDrag(PointerEventData eventData){
		
		// Dragging down gives a positive difference and lowers the scrollbar value; the distance is
		// divided by the scrollable extent, so the panel follows the pointer.
		Scrollbar.GetComponent<Scrollbar> ().value -= (DragFromY - eventData.position.y)/(gameObject.GetComponent<RectTransform>().sizeDelta.y-245);
		DragFromY = eventData.position.y;
		
	}

	public void OnEndDrag(PointerEventData eventData){
		
	}
	/// <summary>
	/// SkillCode picks the area group in enemy mode, or the category index into AF.SkillCode in
	/// skill mode.
	/// </summary>
	public void Display(int SkillCode){
		foreach(GameObject i in Buttons){
			Destroy (i);
		}
		Buttons = new List<GameObject> ();
		// Position and height go back to one row before rows are counted, since the final height
		// is MySizeY times the rows.
		transform.position = new Vector3 (MyPositionX, MyPositionY, 90);

		gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x,MySizeY); 
		Scrollable = false; 
		// count is the current row and j the column (0 or 1) for the next button.
		int count = 0;
		int j = 0;
		//for enemy
		if (AF.UI_s.Skill_UI.GetComponent<UI_Skill> ().enemy) { //enemy
			List<EnemyDisplayClass> enemys = new List<EnemyDisplayClass> ();
			// For codes 0–3, areas are read with a stride of 4 (i*4+SkillCode), so code 2 reads
			// areas 2, 6, 10 … 30; larger codes read areas 32 to 39.
			if (SkillCode <= 3) {
				
				for (int i = 0; i < 8; i++) {
					if (AF.User.Advanture [i * 4 + SkillCode] != null) {
						
						// Columns 15–19 of an area record map to the fields e0–e4, and columns
						// 20–21 to boss0 and boss1; a column is used only when it holds a number
						// above 0.
						for (int k = 15; k <= 21; k++) {
							if (int.Parse (AF.User.Advanture [i * 4 + SkillCode][k]) > 0) {
								EnemyDisplayClass a = new EnemyDisplayClass ();
								if (k >= 15 && k <= 19) {
									a.enmeyID = AF.Sys.ReadInt ("Advanture", "e" + (k - 15).ToString (), i * 4 + SkillCode);
									a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);

								} else {
									a.enmeyID = AF.Sys.ReadInt ("Advanture", "boss" + (k - 20).ToString (), i * 4 + SkillCode);
									a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);

								}

								// An enemy whose ID is already listed is skipped, so one that
								// appears in several areas is shown once.
								bool SameIt = false;
								foreach (EnemyDisplayClass b in enemys) {
									if (b.enmeyID == a.enmeyID) {
										SameIt = true;
									}
								}
								if (!SameIt) {
									enemys.Add (a);
								}
							}
						}
					}
				}
			} else {
				for (int i = 0; i < 8; i++) {
					if (AF.User.Advanture [i + 32] != null) {
						for (int k = 15; k <= 21; k++) {
							if (int.Parse (AF.User.Advanture [i + 32][k]) > 0) {
								EnemyDisplayClass a = new EnemyDisplayClass ();
								if (k >= 15 && k <= 19) {
									a.enmeyID = AF.Sys.ReadInt ("Advanture", "e" + (k - 15).ToString (), i + 32);
									a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);

								} else {
									a.enmeyID = AF.Sys.ReadInt ("Advanture", "boss" + (k - 20).ToString (), i + 32);
									a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);

								}
								bool SameIt = false;
								foreach (EnemyDisplayClass b in enemys) {
									if (b.enmeyID == a.enmeyID) {
										SameIt = true;
									}
								}
								if (!SameIt) {
									enemys.Add (a);
								}
							}
						}
					}
				}
			
			}
			// Codes 0 to 3 also add one fixed enemy ID each, and this entry skips the duplicate
			// check.
			if (SkillCode == 0) {
				EnemyDisplayClass a = new EnemyDisplayClass ();
				a.enmeyID = 0;
				a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);
				enemys.Add (a);
			} else if (SkillCode == 1) {
				EnemyDisplayClass a = new EnemyDisplayClass ();
				a.enmeyID = 1;
				a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);
				enemys.Add (a);
			} else if (SkillCode == 2) {
				EnemyDisplayClass a = new EnemyDisplayClass ();
				a.enmeyID = 100;
				a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);
				enemys.Add (a);

			}else if (SkillCode == 3) {
				EnemyDisplayClass a = new EnemyDisplayClass ();
				a.enmeyID = 101;
				a.magic = AF.Sys.ReadInt ("enemy", "magic", a.enmeyID);
				enemys.Add (a);

			}

			// Entries are ordered by magic value, then by ID.
			enemys = enemys.OrderBy(x => x.magic).ThenBy(x => x.enmeyID).ToList();
			for (int i = 0; i < enemys.Count; i++) {
				GameObject b = Instantiate (prefab, Vector3.zero, Quaternion.identity) as GameObject;
				Buttons.Add (b);
				b.transform.SetParent (gameObject.transform);

				// Buttons are placed 143 units apart across and 40 down; column 1 of row 2 goes to
				// (-7, 2).
				b.transform.position = new Vector3 (-150 + j * 143, 82 + -40 * count, 0) ;

				b.GetComponent<DisplaySkillButton> ().SkillName.text = AF.Sys.ReadString ("enemy", "name" + AF.Lang[AF.LanguageSetting], enemys [i].enmeyID) ;
				// A magic value of 0 draws a white name; otherwise magic-1 indexes AF.MagicColor,
				// which is scaled down by 255.
				if (enemys [i].magic == 0) {
					b.GetComponent<DisplaySkillButton> ().SkillName.color = Color.white;
				} else {
					b.GetComponent<DisplaySkillButton> ().SkillName.color = AF.MagicColor[enemys [i].magic-1]/255;
				}

				// Sprite index: ID 178 uses sprite 79, IDs of 200 and up subtract 200, IDs of 100
				// and up subtract 100, and the rest use the ID itself; for example, 205 uses
				// sprite 5.
				if (enemys [i].enmeyID == 178) {
					b.GetComponent<DisplaySkillButton> ().SkillDisplay.sprite = AF.item.Enemys [79];
				} else if (enemys [i].enmeyID >= 200) {
					b.GetComponent<DisplaySkillButton> ().SkillDisplay.sprite = AF.item.Enemys [enemys [i].enmeyID-200];
				} else if (enemys [i].enmeyID >= 100) {
					b.GetComponent<DisplaySkillButton> ().SkillDisplay.sprite = AF.item.Enemys [enemys [i].enmeyID-100];
				} else{
					b.GetComponent<DisplaySkillButton> ().SkillDisplay.sprite = AF.item.Enemys [enemys [i].enmeyID];
				}
				b.GetComponent<DisplaySkillButton> ().SkillID = enemys [i].enmeyID;


				j++;
				if (j == 2) {
					j = 0;
					count++;
				}
			}
		} else { //skill

			// Skills in this category have IDs from AF.SkillCode[SkillCode] up to, but not
			// including, AF.SkillCode[SkillCode+1].
			int titleCode = AF.SkillCode [SkillCode];
			int EndtitleCode = AF.SkillCode [SkillCode + 1];

			// Passyed holds every skill that already has a button, so the second pass does not
			// repeat one.
			List<int> Passyed = new List<int> ();
			for (int i = titleCode; i < EndtitleCode; i++) {

				// First pass: skills whose value for the selected character is 999, shown with a
				// yellow name through a rich-text colour tag.
				if ((AF.User.StuffSkill [i] != null) && (int.Parse (AF.User.StuffSkill [i][AF.UI_s.Skill_UI.GetComponent<UI_Skill>().StuffID]) == 999)) {
					Passyed.Add (i);
					GameObject b = Instantiate (prefab, Vector3.zero, Quaternion.identity) as GameObject;
					Buttons.Add (b);
					b.transform.SetParent (gameObject.transform);
			
					b.transform.position = new Vector3 (-150 + j * 143, 82 + -40 * count, 0) ;
			
					b.GetComponent<DisplaySkillButton> ().SkillName.text = "<color=#ffff00ff>"+AF.Sys.ReadString ("Skill", "name" + AF.Lang[AF.LanguageSetting], i) +"</color>";
					b.GetComponent<DisplaySkillButton> ().SkillDisplay.sprite = AF.item.Skills [i];
					b.GetComponent<DisplaySkillButton> ().SkillID = i;
			
			
					j++;
					if (j == 2) {
						j = 0;
						count++;
					}
				}
			}

			// Second pass: skills from the character's equipment that fall in the category range,
			// shown after the yellow ones with the default name colour.
			List<int> passyed =  AF.UI_s.StuffEquipmentSkill (AF.UI_s.Skill_UI.GetComponent<UI_Skill> ().StuffID);

			foreach (int i in passyed) {
				if (i >= titleCode && i < EndtitleCode) {
					if ((AF.User.StuffSkill [i] != null) && (!Passyed.Contains (i))) {
						Passyed.Add (i);
						GameObject b = Instantiate (prefab, Vector3.zero, Quaternion.identity) as GameObject;
						Buttons.Add (b);
						b.transform.SetParent (gameObject.transform);

						b.transform.position = new Vector3 (-150 + j * 143, 82 + -40 * count, 0) ;

						b.GetComponent<DisplaySkillButton> ().SkillName.text = AF.Sys.ReadString ("Skill", "name" + AF.Lang[AF.LanguageSetting], i);
						b.GetComponent<DisplaySkillButton> ().SkillDisplay.sprite = AF.item.Skills [i];
						b.GetComponent<DisplaySkillButton> ().SkillID = i;


						j++;
						if (j == 2) {
							j = 0;
							count++;
						}
					}
				}
			}
		}

		// Six rows fit; scrolling turns on from a seventh row, even a partly filled one: 13
		// entries give count 6 and j 1, so the bar appears.
		if ((count > 6) || ((count == 6) && (j != 0))) {
			Scrollbar.SetActive (true);
			Scrollable = true;
		} else {
			Scrollbar.SetActive (false);
		}
		// A partly filled last row counts as a full row: 5 entries give count 2 and j 1, so the
		// height is 40 × 3 = 120.
		if (j > 0) {
			gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x,gameObject.GetComponent<RectTransform>().sizeDelta.y*(count+1)); 

		} else {
			gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x,gameObject.GetComponent<RectTransform>().sizeDelta.y*(count));
		}

		// The first button, if any, is selected so its details show right away.
		if (Buttons.Count > 0) {
			Buttons[0].GetComponent<DisplaySkillButton>().Click();
		}
	}
}
