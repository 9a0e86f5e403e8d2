/*
 * Runs a game-speed picker. It outlines the current speed and hides itself after 5 seconds, and
 * each new choice restarts the countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TimeControl : MonoBehaviour {
	public List<GameObject> sprites;
	void OnEnable(){
		Reset ();
		StopAllCoroutines();
		StartCoroutine(timertoClose());
	}
	public void Reset(){
		// Speed 1 maps to sprite 0. For example, timeScale 3 outlines sprite 2, and timeScale 0
		// gives -1, so nothing is outlined.
		int tem = ((int)Time.timeScale -1);
		for(int i=0;i<sprites.Count;i++){
			if(i==tem){
				sprites[i].GetComponent<SpriteOutline>().enabled=true;
			}
			else{
				sprites[i].GetComponent<SpriteOutline>().enabled=false;
			}
		}
	}
	
	public void SetSpeed(int i){
		Time.timeScale=i+1;
		AF.MC.currentspeed=i+1;
		Reset ();
		StopAllCoroutines();
		StartCoroutine(timertoClose());
	}
	
	IEnumerator timertoClose(){
		// WaitForSeconds runs on scaled time, so at speed 2 the panel closes after 2.5 real
		// seconds.
		yield return new WaitForSeconds(5f);
		gameObject.SetActive(false);
	}
}
