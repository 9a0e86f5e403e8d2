/*
 * Sits on a button beside its handler: a press plays AudioControl's click sound at the button, or
 * its tab sound when the button is a tab.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour {
	public bool Tab;
	public void Click(){
		if(Tab){
			AF.AC.TabSwitch(transform.position);
		}else{
			AF.AC.ButtonClick(transform.position);
		}
	}
}
