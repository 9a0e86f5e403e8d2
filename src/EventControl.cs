/*
 * Plays the story events. Act(eventID) reads the event's lines in order from the Event table and
 * has each spoken in a bubble: people -1 is the boss, a worker in the shop speaks for themselves,
 * anyone else is the visitor, who walks in as that person (0 stands for the boss's partner, as on
 * the mission board). Onevent holds while the lines run. When the last one has gone, the missions
 * that name this event are rewarded, so the opening (event 0) pays mission 0 and starts the
 * tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventControl : MonoBehaviour {
	public bool Onevent;

	public void Act(int eventID){
		Onevent = true;
		StartCoroutine(PlayEvent(eventID));
	}

	IEnumerator PlayEvent(int eventID){
		List<int> lines = AF.Sys.ReadID("Event", "event", eventID);
		lines.Sort();
		foreach (int line in lines) {
			CharacterSpeak speaker = Speaker(AF.Sys.ReadInt("Event", "people", line));
			speaker.Speak(AF.Sys.ReadString("Event", AF.Language[AF.LanguageSetting], line), 0.5f, false);
			while (!speaker.speakover) {
				yield return null;
			}
			yield return new WaitForSeconds(2);
			speaker.DestroySpeek();
		}
		AF.MC.NPC.MoveOut();
		Onevent = false;
		foreach (int missionID in AF.Sys.ReadID("Mission", "event", eventID)) {
			AF.MC.ReceiveMissionReword(missionID);
		}
	}

	CharacterSpeak Speaker(int people){
		if (people < 0) {
			return AF.MC.Boss.GetComponent<CharacterSpeak>();
		}
		if (people == 0 && AF.User.BossID != 1) {
			people = 1;
		}
		foreach (GameObject table in GameObject.FindGameObjectsWithTag("CraftItem")) {
			CraftControl cc = table.GetComponent<CraftControl>();
			if (cc.stuff != null && cc.StuffID == people) {
				return cc.stuff.GetComponent<CharacterSpeak>();
			}
		}
		AF.MC.NPC.MoveIn(people);
		return AF.MC.NPC.GetComponent<CharacterSpeak>();
	}
}
