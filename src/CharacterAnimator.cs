/*
 * Drives one character's SpriteRenderer through coroutine frame sequences in which every frame
 * lasts a multiple of speed times RegulatSpeed. Callers use Animate_start or ItemGrabWave. Both
 * first call CloseCurrentCoroutine, which stops whatever is running and hides all four hand
 * objects, then start one new sequence and keep its enumerator in coroutine. Walk and emote loops
 * run until they are replaced, and one-shot poses leave their last frame on screen. The idle
 * routine restarts itself after each random action and sometimes asks the CharacterSpeak component
 * for a speech bubble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimator : MonoBehaviour
{
	public StuffClass MySC;
	public List<Sprite> Sprite_front;
	public List<Sprite> Sprite_back;
	public List<Sprite> Sprite_left;
	public List<Sprite> Sprite_right;
	public List<Sprite> Sprite_surprise;
	public List<Sprite> Sprite_no;
	public List<Sprite> Sprite_yes;
	public List<Sprite> Sprite_laugh;
	public List<Sprite> Sprite_poss;
	public List<Sprite> Sprite_Bossbat_front;
	public List<Sprite> Sprite_Bossbat_left;
	public List<Sprite> Sprite_Bossbat_right;
	public List<Sprite> Sprite_Bossbat_back;
	public SpriteRenderer SR;
	/// <summary>
	/// Global time scale: a frame lasts speed * RegulatSpeed seconds, so speed 0.5 with
	/// RegulatSpeed 0.2 gives 0.1 s per frame.
	/// </summary>
	public float RegulatSpeed;
	/// <summary>
	/// Enumerator of the sequence last started; CloseCurrentCoroutine stops coroutines only once
	/// this has been set.
	/// </summary>
	private IEnumerator coroutine;
	/// <summary>
	/// Held-item objects, each expected to carry a Weaponwave and a child SpriteRenderer; the
	/// Leftleft/LeftRightHanf pair is used when facing left and the other pair when facing right,
	/// and LeftHandWeapon also serves the skill and magic poses.
	/// </summary>
	public GameObject LeftHandWeapon, RightHandWeapon, LeftleftHandWeapon, LeftRightHanfWeapon;
	public List<SpriteRenderer> Sprites;
	/// <summary>
	/// Enables the transformation sequences and makes idle speech read lines by the user's BossID
	/// instead of this character's StuffDrag ID.
	/// </summary>
	public bool boss;
	private static Dictionary<string, int> qu;
	/// <summary>
	/// Maps an animation name to a sequence and starts it; the skill, magic and still-hand poses
	/// all use the right-facing sprites, and the bat names use the Bossbat lists.
	/// </summary>
	public void Animate_start (float speed,string Animation) 
	{
		// Stopping first keeps two sequences from writing SR.sprite at the same time and hides any
		// item left over from a grab or skill.
		CloseCurrentCoroutine ();
		switch (Animation) 
		{
		case "left":
			coroutine = AniIE_regular (speed, Sprite_left);
			break;
		case "right":
			coroutine = AniIE_regular (speed, Sprite_right);
			break;
		case "front":
			coroutine = AniIE_regular (speed, Sprite_front);
			break;
		case "back":
			coroutine = AniIE_regular (speed, Sprite_back);
			break;
		case "surprise":
			coroutine = AniIE_OneFrame(Sprite_surprise,0);
			break;
		case "bad":
			coroutine = AniIE_regular (speed, Sprite_no);
			break;
		case "yes":
			coroutine = AniIE_regular (speed, Sprite_yes);
			break;
		case "laugh":
			coroutine = AniIE_regular(speed,Sprite_laugh);
			break;
		case "skill_start":
			coroutine = AniIE_skill_attack_start(speed,Sprite_right);
			break;
		case "skill_end":
			coroutine = AniIE_skill_attack_end(speed,Sprite_right);
			break;
		case "magic_start":
			coroutine =  AniIE_skill_magic_start(speed,Sprite_right);
			break;
		case "magic_end":
			coroutine = AniIE_skill_magic_end(speed,Sprite_right);
			break;
		// Non-boss characters loop Sprite_poss like a walk cycle, while bosses play it once as a
		// transformation.
		case "pose":
			if(boss)
			{
				coroutine = AniIE_Poss_BossTransfer(speed);
			}
			else
				coroutine = AniIE_regular(speed,Sprite_poss);
			break;
		case "BatBack":
			coroutine = AniIE_Poss_BossTransferBack(speed);
			break;
		// Runs the same reverse transformation as BatBack.
		case "BatLookAround":
			coroutine = AniIE_Poss_BossTransferBack(speed);
			break;
		case "idle":
			coroutine = AniIE_Idle(speed);
			break;
		case "right_still":
			coroutine = AniIE_OneFrame(Sprite_right,1);
			break;
		case "right_hand":
			coroutine = AniIE_OneFrame(Sprite_right,0);
			break;
		case "PetIdle":
			coroutine = AniIE_PetsIdle(speed);
			break;
		case "FrontIdle":
			coroutine = AniIE_OneFrame(Sprite_front,1);
			break;
		case "BackIdle":
			coroutine = AniIE_OneFrame(Sprite_back,1);
			break;
		case "LeftIdle":
			coroutine = AniIE_OneFrame(Sprite_left,1);
			break;
		case "RightIdle":
			coroutine = AniIE_OneFrame(Sprite_right,1);
			break;
		case "left_bat":
			coroutine = AniIE_regular (speed, Sprite_Bossbat_left);
			break;
		case "right_bat":
			coroutine = AniIE_regular (speed, Sprite_Bossbat_right);
			break;
		case "front_bat":
			coroutine = AniIE_regular (speed, Sprite_Bossbat_front);
			break;
		case "back_bat":
			coroutine = AniIE_regular (speed, Sprite_Bossbat_back);
			break;
		}
		StartCoroutine(coroutine);
	}
	//基础动画
	IEnumerator AniIE_regular(float speed, List<Sprite> Spritelist)
	{
		// Endless 0,1,2,1 cycle, so the middle frame sits between the two outer ones; it needs at
		// least three sprites, and at 0.1 s per frame one cycle takes 0.4 s.
		while (true) 
		{
			for (int i = 0; i < 3; i++) 
			{
				SR.sprite = Spritelist [i];
				yield return new WaitForSeconds (speed*RegulatSpeed);
			}
			SR.sprite = Spritelist [1];
			yield return new WaitForSeconds (speed*RegulatSpeed);
		}
	}
	//单帧动画
	IEnumerator AniIE_OneFrame(List<Sprite> Spritelist,int frame)
	{
		// Shows one frame and ends after a second; that frame stays until another sequence
		// replaces it.
		SR.sprite = Spritelist [frame];
		yield return new WaitForSeconds (1);
	}
	//控制时间的动画（frame）F代表持续，int代表时间单位
	IEnumerator AniIE_special(float speed, List<Sprite> Spritelist, List<float> frame)
	{
		// Plays 0,1,2,1 once and scales each frame by its own factor from frame, so frame must
		// hold at least four values; with [1,1,1,2] the closing middle frame lasts twice as long.
		for(int i=0;i<3;i++)
		{
			SR.sprite = Spritelist [i];
			yield return new WaitForSeconds(speed * RegulatSpeed * frame [i]);
		}
		SR.sprite = Spritelist [1];
		yield return new WaitForSeconds(speed * RegulatSpeed * frame [3]);    
	}
	//拿起和挥舞动画
	public void ItemGrabWave(float speed, bool lefthand, bool leftside, bool wave, Sprite Item)
	{
		// Uses the same coroutine slot as Animate_start, so each of the two calls cancels whatever
		// the other started.
		CloseCurrentCoroutine ();
		coroutine = AniIE_GrabAndWave (speed, lefthand, leftside, wave,Item);
		StartCoroutine(coroutine);
	}
	/// <summary>
	/// Picks sprites by facing side and the hand object by side and hand, turns the body to frame 1
	/// and then to frame 2 for the left hand or frame 0 for the right, shows the item, holds it for
	/// three units, optionally swings it, holds three more units, then returns to frame 1 and hides
	/// the item, eight units in all whether or not it swings.
	/// </summary>
	IEnumerator AniIE_GrabAndWave(float speed, bool lefthand, bool leftside, bool wave, Sprite Item)
	{
		List<Sprite> Spritelist = new List<Sprite> ();
		GameObject hand;
		if(leftside)
		{
			Spritelist = Sprite_left;
			if (lefthand) 
			{
				hand = LeftleftHandWeapon; 
			}
			else 
			{
				hand = LeftRightHanfWeapon;
			}
		}
		else 
		{
			Spritelist = Sprite_right;
			if (lefthand) 
			{
				hand = LeftHandWeapon; 
			}
			else
			{
				hand = RightHandWeapon;
			}
		}
		SR.sprite = Spritelist [1];
		yield return new WaitForSeconds (speed*RegulatSpeed);
		if (lefthand) 
		{
			SR.sprite = Spritelist [2];
		} 
		else 
		{
			SR.sprite = Spritelist [0];
		}
		yield return new WaitForSeconds (speed*RegulatSpeed);
		hand.SetActive (true);
		// A null Item keeps whatever sprite the hand object already shows.
		if(Item!=null)
		{
			hand.GetComponentInChildren<SpriteRenderer> ().sprite = Item;
		}
		hand.GetComponent<Weaponwave>().defalt ();
		yield return new WaitForSeconds(speed*RegulatSpeed*3);
		if (wave) 
		{
			// Both branches wait three more units, so the item stays visible for the same time
			// whether it swings or not.
			hand.GetComponent<Weaponwave> ().act (speed);
			yield return new WaitForSeconds (speed*RegulatSpeed*3);
		} 
		else 
		{
			yield return new WaitForSeconds (speed*RegulatSpeed*3);
		}
		SR.sprite = Spritelist[1];
		hand.SetActive (false);
	}
	//技能武器动作动画
	IEnumerator AniIE_skill_attack_start(float speed, List<Sprite> Spritelist)
	{
		// Shows LeftHandWeapon after two body frames and starts its swing, then leaves it active;
		// skill_end waits one unit before hiding it and returning to frame 1.
		GameObject weapon = LeftHandWeapon;
		SR.sprite = Spritelist [1];
		yield return new WaitForSeconds (speed*RegulatSpeed);
		SR.sprite = Spritelist [2];
		yield return new WaitForSeconds (speed*RegulatSpeed);
		weapon.GetComponent<Weaponwave> ().defalt ();
		weapon.SetActive (true);
		yield return new WaitForSeconds (speed*RegulatSpeed);
		weapon.GetComponent<Weaponwave> ().act (speed);
	}
	IEnumerator AniIE_skill_attack_end(float speed, List<Sprite> Spritelist)
	{
		GameObject weapon = LeftHandWeapon;
		yield return new WaitForSeconds(speed*RegulatSpeed);
		SR.sprite = Spritelist [1];
		weapon.SetActive (false);
	}
	IEnumerator AniIE_skill_magic_start(float speed, List<Sprite> Spritelist)
	{
		// Same frames as the attack start but without act, so the weapon is only shown held until
		// magic_end hides it.
		GameObject weapon = LeftHandWeapon;
		SR.sprite = Spritelist [1];
		yield return new WaitForSeconds (speed*RegulatSpeed);
		SR.sprite = Spritelist [2];
		yield return new WaitForSeconds (speed*RegulatSpeed);
		weapon.SetActive (true);
		weapon.GetComponent<Weaponwave> ().defalt ();
	}
	IEnumerator AniIE_skill_magic_end(float speed, List<Sprite> Spritelist)
	{
		GameObject weapon = LeftHandWeapon;
		yield return new WaitForSeconds(speed*RegulatSpeed);
		SR.sprite = Spritelist [1];
		weapon.SetActive (false);
	}
	//Boss专属动画特殊变形
	IEnumerator AniIE_Poss_BossTransfer(float speed)
	{
		// Also checked here, so a non-boss that reaches this sequence shows nothing.
		if (!boss)
			yield break;
		// Plays every transformation frame once and stops on the last.
		for (int i = 0; i < Sprite_poss.Count; i++) 
		{
			SR.sprite = Sprite_poss [i];
			yield return new WaitForSeconds (speed*RegulatSpeed);
		}
	}
	IEnumerator AniIE_Poss_BossTransferBack(float speed)
	{
		if (!boss)
			yield break;
		int i;
		// Plays frames 3 down to 0, so Sprite_poss needs at least four entries, and the sequence
		// ends on its first frame.
		for (i = 3; i>=0; i--) 
		{
			SR.sprite = Sprite_poss [i];
			yield return new WaitForSeconds (speed*RegulatSpeed);
		}

	}
	//特殊动画
	IEnumerator AniIE_PetsIdle(float speed)
	{
		// Integer Range excludes its maximum, so this picks one of six routines: a blink-like
		// front cycle, a turn through all four facings in one order or the other, or a left, right
		// or back step in place; after one routine the sequence ends and is not restarted.
		int random = Random.Range(0,6);
		if(random==0)
		{
			for (int i = 0; i < 50; i++) 
			{
				SR.sprite = Sprite_front [1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_front[0];
				yield return new WaitForSeconds(speed*RegulatSpeed*0.5f);
				SR.sprite = Sprite_front[2];
				// Random.Range(2,4) gives 2 or 3, so frame 2 lasts two or three units.
				yield return new WaitForSeconds(speed*RegulatSpeed*Random.Range(2,4));
			}
		}
		else if(random==1)
		{
			for (int i = 0; i < 50; i++) 
			{
				SR.sprite = Sprite_front [1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_left[1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_back[1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_right[1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
			}		
		}
		else if(random==2)
		{
			for (int i = 0; i < 50; i++) 
			{
				SR.sprite = Sprite_back [1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_left[1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_front[1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_right[1];
				yield return new WaitForSeconds (speed*RegulatSpeed);
			}		
		}
		else if(random==3)
		{
			// The bound is drawn again at each check, so the loop always passes i = 9 and never
			// passes i = 14, running between 10 and 14 times.
			for (int i = 0; i < Random.Range(10,15); i++) 
			{
				SR.sprite = Sprite_left [0];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_left[2];
				yield return new WaitForSeconds (speed*RegulatSpeed);
			}		
		}
		else if(random==4)
		{
			for (int i = 0; i < Random.Range(10,15); i++) 
			{
				SR.sprite = Sprite_right [0];
				yield return new WaitForSeconds (speed*RegulatSpeed);
				SR.sprite = Sprite_right[2];
				yield return new WaitForSeconds (speed*RegulatSpeed);
			}		
		}
		else if(random==5)
		{
			for (int i = 0; i < Random.Range(10,15); i++) 
			{
				SR.sprite = Sprite_back [0];
				// Half-length frames make the back step twice as fast as the side steps.
				yield return new WaitForSeconds (speed*RegulatSpeed*0.5f);
				SR.sprite = Sprite_back[2];
				yield return new WaitForSeconds (speed*RegulatSpeed*0.5f);
			}		
		}
	}
	//关闭动作
	public void CloseCurrentCoroutine()
	{
		// While coroutine is still null nothing has been started, so the hand objects are left as
		// they are.
		if (coroutine != null)
		{
			// Stops every coroutine on this component, including the idle rounds that restart
			// themselves without being stored in coroutine.
			StopAllCoroutines ();
			// Resets the main weapon's tint and hides all held items; any exception, for example
			// from an unassigned hand, is swallowed and the rest of the block is skipped.
			try 
			{
				LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().color = Color.white;
				LeftHandWeapon.SetActive (false);
				RightHandWeapon.SetActive (false);
				LeftleftHandWeapon.SetActive (false);
				LeftRightHanfWeapon.SetActive (false);
			}
			catch 
			{
			}
		}
	}
	/// <summary>
	/// Moves every renderer in Sprites to the given sorting layer and order, then puts this
	/// object's own renderer one order lower, so layerID 5 places the body at 4 and the attached
	/// sprites draw over it; the body's layer name changes only if it is in Sprites.
	/// </summary>
	public void RenewSpritesLayer(string layername, int layerID)
	{
		foreach (SpriteRenderer a in Sprites) 
		{
			a.sortingLayerName = layername;
			a.sortingOrder = layerID;
		}
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = layerID-1;
	}
	IEnumerator AniIE_Idle(float speed)
	{
		// Integer Range gives 20 to 99 units of standing still and facing front before an action.
		float st = Random.Range (20,100);
		SR.sprite = Sprite_front[1];
		yield return new WaitForSeconds(speed*RegulatSpeed*st);
		// Picks ids 0 to 4; when the stafftalk preference is 0, id 4 is excluded and the character
		// never speaks while idle.
		int id=Random.Range(0,5);
		if(PlayerPrefs.GetInt("stafftalk") == 0)
		{
			id = Random.Range(0,4);
		}
		switch(id)
		{
		case 0:
			// Turns through the four facings one to four times, four units per facing.
			int count = Random.Range(1,5);
			for(int i = 0;i<count;i++)
			{
				SR.sprite = Sprite_front[1];
				yield return new WaitForSeconds(speed*RegulatSpeed*4);
				SR.sprite = Sprite_left[1];
				yield return new WaitForSeconds(speed*RegulatSpeed*(4));
				SR.sprite = Sprite_back[1];
				yield return new WaitForSeconds(speed*RegulatSpeed*(4));
				SR.sprite = Sprite_right[1];
				yield return new WaitForSeconds(speed*RegulatSpeed*(4));
			}
			break;
		case 1:
			// Three to five head shakes made of half-unit frames; only a run of five ends with a
			// four-unit surprise frame.
			int count1 = Random.Range(3,6);
			for(int i=0;i<count1;i++)
			{
				SR.sprite = Sprite_no[0];
				yield return new WaitForSeconds(speed*RegulatSpeed*0.5f);
				SR.sprite = Sprite_no[1];
				yield return new WaitForSeconds(speed*RegulatSpeed*0.5f);
				SR.sprite = Sprite_no[2];
				yield return new WaitForSeconds(speed*RegulatSpeed*0.5f);
				SR.sprite = Sprite_no[1];
				yield return new WaitForSeconds(speed*RegulatSpeed*0.5f);
			}
			if(count1>4)
			{
				SR.sprite = Sprite_surprise[0];
				yield return new WaitForSeconds(speed*RegulatSpeed*4);
			}
			break;
		case 2:
			SR.sprite = Sprite_laugh[0];
			yield return new WaitForSeconds(speed*RegulatSpeed*2);
			SR.sprite = Sprite_laugh[1];
			yield return new WaitForSeconds(speed*RegulatSpeed*2);
			int count2 = Random.Range(2,5);
			for(int i=0;i<count2;i++)
			{
				SR.sprite = Sprite_laugh[2];
				yield return new WaitForSeconds(speed*RegulatSpeed*2);
				SR.sprite = Sprite_laugh[1];
				yield return new WaitForSeconds(speed*RegulatSpeed*2);
			}
			break;
		case 3:
			// Nods 20 to 39 times, 1.5 units per frame.
			int count3 = Random.Range(20,40);
			for (int i = 0; i < count3; i++) 
			{
				SR.sprite = Sprite_yes [0];
				yield return new WaitForSeconds (speed*RegulatSpeed*1.5f);
				SR.sprite = Sprite_yes[1];
				yield return new WaitForSeconds (speed*RegulatSpeed*1.5f);
			}		

			break;
		case 4:
			// Speaks only while no event is running; the key joins a random index from 0 to 2 with
			// the current language suffix and is read for the boss ID or this character's
			// StuffDrag ID.
			if(AF.EC.Onevent==false)
			{
				int id2 = Random.Range(0,3);
				string StuffWord = null;
				if (boss) 
				{
					StuffWord = AF.Sys.ReadString("stuff","word"+id2.ToString()+AF.Lang[AF.LanguageSetting], AF.User.BossID);
				} 
				else 
				{
					StuffWord = AF.Sys.ReadString("stuff","word"+id2.ToString()+AF.Lang[AF.LanguageSetting], GetComponent<StuffDrag>().StuffID);
				}
				// Speed 0.5 with self-destroy on, so the bubble types itself out and then removes
				// itself.
				GetComponent<CharacterSpeak>().Speak(StuffWord,0.5f,true);
				yield return new WaitForSeconds(1);
			}
			break;
		}
		SR.sprite = Sprite_front[1];
		// Starts the next idle round as a new coroutine, so idle repeats until
		// CloseCurrentCoroutine stops all coroutines.
		StartCoroutine(AniIE_Idle(speed));
	}
}
