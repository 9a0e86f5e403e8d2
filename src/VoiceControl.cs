/*
 * Forwards a button click to the linked NPC's VoiceClicked handler.
 */
using UnityEngine;

public class VoiceControl : MonoBehaviour {
	public NPCClass nc;
public	void Click(){
	nc.VoiceClicked();
	}
}
