/*
 * Runs the tabbed staff overview. Reset(i) disables only tab i's button and asks DisplayStuffs to
 * show that tab. close also hides the new-staff panel, and on tutorial step 9 it moves the
 * tutorial on to page 23.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StuffOverview: MonoBehaviour {
	public DisplayStuffs DS;
	public int CurrentDisplay;
	public List<Button> btns;
	
	public void Reset(int i){
		CurrentDisplay=i;
		foreach(Button b in btns){
			b.interactable=true;
		}
		btns[i].interactable=false;
		DS.Display(i);
	}

	public void close(){
		AF.UI_s.Stuff_new.SetActive(false);
		if(AF.User.tutorial==9){
			AF.MC.SetTutorUI(23);
		}
		gameObject.SetActive(false);
	}
}
