/*
 * The achievement list. Each time it opens, row i is filled with achievement i.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementList : MonoBehaviour {
	public List<AchievementPrefab> Achievements;
	void OnEnable(){
		for(int i=0;i<Achievements.Count;i++){
			Achievements[i].Reset(i);
		}
	}
}
