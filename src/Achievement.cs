/*
 * Tracks achievements in PlayerPrefs and shows a popup for each new one. An achievement counts as
 * unlocked once the key Key+ID exists. GetNewAchievement creates that key, shows the popup and
 * starts a 3 second timer. Popups that arrive while one is visible wait in a queue that
 * CloseAchievement drains one at a time. The Set methods add to running counters (money counts
 * what is held) and pass threshold achievements to AF.MC.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Achievement : MonoBehaviour {
	public List<Sprite >AchIcon ;
	public Image Icon;
	public Text text_name ;
	public Text text_detail ;
	/// <summary>
	/// Prefix of every unlock key, so ID 12 is stored as ACHPE12; only the key's presence matters,
	/// not its value.
	/// </summary>
	public string Key= "ACHPE"; //staring with A
	/// <summary>
	/// IDs waiting for the popup while another one is on screen.
	/// </summary>
	private List <int > Waiting = new List<int>();

	bool showing =false;
	public bool GetDragonAchievement(){
		return false ;
	}
	public void GetNewAchievement(int ID){
		if(!PlayerPrefs .HasKey (Key+ID .ToString())){
			PlayerPrefs .SetInt (Key+ID .ToString(),0);
			ShowAchievement(ID);
		}
		// Runs on every call in these ranges, even for an ID already unlocked. Owning all of 61 to
		// 64 unlocks 65, and owning all of 66 to 69 unlocks 70. The recursive call shows that
		// popup only once.
		if(ID >=61 && ID <=69){//if have beast 
			if(ID <=64 && ID >=61){
				if(PlayerPrefs .HasKey (Key+ 61 .ToString())){
					if(PlayerPrefs .HasKey (Key+ 62 .ToString())){
						if(PlayerPrefs .HasKey (Key+ 63 .ToString())){
							if(PlayerPrefs .HasKey (Key+64 .ToString())){

									GetNewAchievement(65);
							} } }}}
			if(ID <=69 && ID >=66){
				if(PlayerPrefs .HasKey (Key+ 66 .ToString())){
					if(PlayerPrefs .HasKey (Key+ 67 .ToString())){
						if(PlayerPrefs .HasKey (Key+ 68 .ToString())){
							if(PlayerPrefs .HasKey (Key+69 .ToString())){
								GetNewAchievement(70);
							}}}}}
	}}
	public void ShowAchievement(int ID ){
		if(showing){
			Waiting .Add (ID );
			return ;}
		showing =true ;
				Icon.sprite = AchIcon[ID];
				// Name and detail come from the Achievement table, in the column for the current
				// language (such as name_en), at row ID. AchIcon must have an entry at index ID.
				text_name.text = AF.Sys.ReadString ("Achievement","name"+AF.Lang[AF.LanguageSetting],ID);
		text_detail.text = AF.Sys.ReadString ("Achievement","detail"+AF.Lang[AF.LanguageSetting],ID);
		GetComponent<Animator> ().SetBool ("Show",true );
		StartCoroutine(AchievementWait());
	}
	IEnumerator AchievementWait(){
		yield return new WaitForSeconds (3f );
		StartCoroutine(CloseAchievement());
	}
	IEnumerator CloseAchievement(){
		GetComponent<Animator> ().SetBool ("Show",false );
		showing =false ;
		// Only the first queued ID is taken: it is removed, then shown after a 1 second gap. The
		// break leaves the loop before the changed list is enumerated again, and that popup's own
		// timer drains the next ID.
		foreach (int i in Waiting ){
			Waiting .Remove(i);
			yield return new WaitForSeconds (1 );
			ShowAchievement (i);
			break ;
		}

	}




	/// <summary>
	/// Counters build up across sessions. Every threshold at or below the new total is passed on,
	/// so going from 95 to 105 unlocks 40 and 41, and lower tiers are passed again on each later
	/// call.
	/// </summary>
	public void SetStatCraft(int changeValue){
		int Newvalue =PlayerPrefs .GetInt ("AchCraft")+ changeValue ;
		PlayerPrefs .SetInt ("AchCraft",Newvalue );
		if (Newvalue>=10)
			AF.MC.UnlockAchievement(40);
		if (Newvalue >=100)
			AF.MC.UnlockAchievement (41);
		if (Newvalue >=1000)
			AF.MC.UnlockAchievement (42);
		if (Newvalue >=5000)
			AF.MC.UnlockAchievement (43);
		if (Newvalue >=10000)
			AF.MC.UnlockAchievement (44);
	}

	public void SetStatPetMoney(int changeValue){
		int Newvalue =PlayerPrefs .GetInt ("AchPetMoney")+ changeValue ;
		PlayerPrefs .SetInt ("AchPetMoney",Newvalue );
		if (Newvalue >=100)
			AF.MC.UnlockAchievement (71);
		if (Newvalue >=1000)
			AF.MC.UnlockAchievement (72);
		if (Newvalue >=10000)
			AF.MC.UnlockAchievement (73);
	}

	/// <summary>
	/// Money tiers use the money held, as the progress display does.
	/// </summary>
	public void SetStatMoney(int Value ){
		int Newvalue = Value ;
		PlayerPrefs .SetInt ("AchMoney",Newvalue );
		if (Newvalue >=10000)
			AF.MC.UnlockAchievement(0);
		// Tier 1 needs 100,000, ten times tier 0; each later tier is again ten times higher.
		if (Newvalue >=100000)
			AF.MC.UnlockAchievement (1);
		if (Newvalue >=1000000)
			AF.MC.UnlockAchievement (2);
		if (Newvalue >=10000000)
			AF.MC.UnlockAchievement (3);
	}

	public void setPullout(int value){
		int Newvalue =PlayerPrefs .GetInt ("AchPullout")+value;
		PlayerPrefs .SetInt ("AchPullout",Newvalue );
		if (Newvalue >=10)
			AF.MC.UnlockAchievement(30);
		if (Newvalue >=100)
			AF.MC.UnlockAchievement (31);
		if (Newvalue >=1000)
			AF.MC.UnlockAchievement (32);
		if (Newvalue >=2000)
			AF.MC.UnlockAchievement (33);
		if (Newvalue >=5000)
			AF.MC.UnlockAchievement (34);
	}
	public void SetachAdv(int value){
		int Newvalue =PlayerPrefs .GetInt ("AchAdv")+value;
		PlayerPrefs .SetInt ("AchAdv",Newvalue );
		if (Newvalue >=10)
			AF.MC.UnlockAchievement(35);
		if (Newvalue >=100)
			AF.MC.UnlockAchievement (36);
		if (Newvalue >=1000)
			AF.MC.UnlockAchievement (37);
		if (Newvalue >=5000)
			AF.MC.UnlockAchievement (38);
		if (Newvalue >=10000)
			AF.MC.UnlockAchievement (39);
	}

	/// <summary>
	/// A single failure already reaches the first tier, ID 45.
	/// </summary>
	public void SetAchfail(int value){
		int Newvalue =PlayerPrefs .GetInt ("AchFailed")+value;
		PlayerPrefs .SetInt ("AchFailed",Newvalue );
		if (Newvalue >=1)
			AF.MC.UnlockAchievement(45);
		if (Newvalue >=10)
			AF.MC.UnlockAchievement (46);
		if (Newvalue >=100)
			AF.MC.UnlockAchievement (47);
		if (Newvalue >=500)
			AF.MC.UnlockAchievement (48);
		if (Newvalue >=1000)
			AF.MC.UnlockAchievement (49);
	}

	/// <summary>
	/// Getters return 0 before a counter is first written, because PlayerPrefs.GetInt defaults to 0
	/// for a missing key.
	/// </summary>
	public int GetStatPullOut()
	{return PlayerPrefs .GetInt ("AchPullout") ;}
	public int GetStatCraft()
	{return PlayerPrefs .GetInt ("AchCraft") ;}
	public int GetStatPetMoney()
	{return PlayerPrefs .GetInt ("AchPetMoney") ;}
	public int GetachAdv()
	{return PlayerPrefs .GetInt ("AchAdv") ;}
	public int GetAchFial()
	{return PlayerPrefs .GetInt ("AchFailed") ;}
}
