/*
 * Chooses and plays background music and short UI sounds. SetAudio maps a mode name to an index in
 * the shop or adventure track list and calls ResetAudio. ResetAudio pauses every track and plays
 * the chosen one, shop or adventure depending on AF.OnAdvanturePage. ResetAdvantureAudio picks the
 * adventure mode from the current bosses.
 */
using UnityEngine;
using System.Collections.Generic;
public class AudioControl : MonoBehaviour
{
		public List<AudioSource> ASs;//audio source for normal sound effect
		public List<AudioSource> BGs;//audio source for background musics easy 0 hard 1(this can be different with background)
		public List<AudioSource> AdvBGs;//audio source for advantures 4 songs(this can be same with main back ground)
		public int AdvAudioChoice;
		public int ShopAudioChoice;



		/// <summary>
		/// Moves the click source to the given point before playing, so the sound comes from there.
		/// </summary>
		public void ButtonClick(Vector3 Position ){
				ASs[0] .gameObject.transform .position = Position ;
				AF.MC.PlayAudio(ASs[0]);
		}
		
		public void TabSwitch(Vector3 Position ){
				ASs[1] .gameObject.transform .position = Position ;
			AF.MC.PlayAudio(ASs[1]);
		}

				void OnEnable(){
				ShopAudioChoice =0;
				
				SetAudio ("AdvNormal");
				ResetAudio();
				
			}

		/// <summary>
		/// Tracks are paused rather than stopped, and play at half the music preference, so 0.8
		/// gives 0.4.
		/// </summary>
		public void ResetAudio(){
				CloseAllMusic();

				if(AF.OnAdvanturePage ){
			AdvBGs[AdvAudioChoice ]. volume =PlayerPrefs.GetFloat("music")/2f;
					AdvBGs[AdvAudioChoice ].Play();

				}
				else{
			BGs[ShopAudioChoice ]. volume =PlayerPrefs.GetFloat("music")/2f;
					BGs[ShopAudioChoice ].Play();

				}
		}
		public void SetAudio(string s){
				switch (s){
				case "easy" :
					ShopAudioChoice = 0 ;
				break;
				case "hard" :
					ShopAudioChoice =1 ;
				break;
				
				case "AdvNormal" :
					// Integer Random.Range excludes its upper bound, so normal adventure music is
					// track 0 or 1.
					AdvAudioChoice = Random .Range(0,2);
				break;
				case "AdvBoss" :
						AdvAudioChoice =2 ;
				break;
				case "AdvHiddenBoss" :
						AdvAudioChoice =3 ;
				break;
		}
				ResetAudio();
		}

		public void CloseAllMusic(){
				foreach (AudioSource audion in BGs){
				audion .Pause(); 
		}

				foreach (AudioSource audion2 in AdvBGs){
				audion2 .Pause();             }
}

public void ResetAdvantureAudio(){
	// The first boss entry that is 78, 178 or positive decides. 78 or 178 picks the hidden-boss
	// track, and any other positive ID picks the boss track. With no such entry, a boss track
	// (index 2 or higher) falls back to normal music.
	foreach (int boss in AF.UI_s.Adv_UI.GetComponent<UI_advanture>().boss){
		if (boss ==78|| boss ==178){
			SetAudio("AdvHiddenBoss");
			return;
		}
		if (boss >0){
			if ( AdvAudioChoice ==2)
				return;
			SetAudio("AdvBoss");
			return;
		}
	}
	if (AdvAudioChoice >=2){
		SetAudio("AdvNormal");
	}
	
}

}
