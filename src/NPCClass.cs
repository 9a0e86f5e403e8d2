/*
 * A person the player can click to hear: VoiceClicked says one of their three lines from the stuff
 * table in a bubble that clears itself. On the boss it speaks the lines of AF.User.BossID, the way
 * CharacterAnimator's idle talk does. Nobody talks over a story event.
 */
using UnityEngine;

public class NPCClass : MonoBehaviour {
	public int StuffID;
	public bool boss;

	public void VoiceClicked(){
		if (AF.EC.Onevent) {
			return;
		}
		int id = StuffID;
		if (boss) {
			id = AF.User.BossID;
		}
		string word = AF.Sys.ReadString("stuff", "word" + Random.Range(0, 3).ToString() + AF.Lang[AF.LanguageSetting], id);
		GetComponent<CharacterSpeak>().Speak(word, 0.5f, true);
	}
}
