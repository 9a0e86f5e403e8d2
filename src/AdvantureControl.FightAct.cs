/*
 * Runs one combatant's turn as a coroutine. It picks the caster and its scene object from IsStuff,
 * forces a basic attack when certain status slots are set, and lets the single equipped helper
 * item in assistItem cure ailments or heal. It then applies the start-of-turn effects of
 * petrification, poison, curses and paralysis, rolls confusion, and dispatches to MeleeAttack,
 * MeleeSkills, MagicSkills or OtherSkills. Shared state includes Mystuff, Myenemy, Stuff,
 * GOs[position], assistItem and StaffAct. The local act flag starts true and is only ever cleared,
 * and miss is only ever set by the confusion roll.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class AdvantureControl : MonoBehaviour
{
	/// <summary>
	/// IsStuff chooses the player's side (Mystuff against Myenemy) or the enemy side (Myenemy
	/// against Mystuff). skill is the chosen skill id, or -1 for a basic attack. conter skips the
	/// petrification and poison checks and is passed on to the attack routines.
	/// </summary>
	IEnumerator FightAct(bool IsStuff,int skill,bool conter)
	{
		// When pullout is set, every coroutine on this behaviour is stopped, PullOut starts, and
		// this turn ends without acting.
		if (pullout) {
			StopAllCoroutines ();
			StartCoroutine (PullOut ());
			yield break;
		}
		bool act = true;
		StaffAct = IsStuff;
		bool miss = false;

		StuffClass Caster = new StuffClass ();
		bool cri_shoot =false;
		GameObject Self_Minnon;
		if (IsStuff) {
			Caster = Mystuff;
			Self_Minnon = Stuff;
			// The critical roll is made up front against the opposing side, so the status check
			// below can still override it before it is handed to the attack routines.
			cri_shoot = AF.fomula.CriticalCauculate (Caster, Myenemy);
		} else {
			Caster = Myenemy;
			Self_Minnon = GOs [position];
			cri_shoot = AF.fomula.CriticalCauculate (Caster, Mystuff);
		}

		//混亂・暗黑・變身・迷惑導致不能自選技
		if (Caster.Statu [23] > 0) {
			// Statu[23] forces a basic attack that is always critical and is used up by resetting
			// it to 0. Slots 29 to 31 force a basic attack without changing the critical roll.
			skill = -1;
			cri_shoot = true;
			Caster.Statu [23] = 0;
		} else if (Caster.Statu [29] > 0 || Caster.Statu [30] > 0 || Caster.Statu [31] > 0) {
			skill = -1;
		}

		//轉圈拳
		if (assistItem == 735 && IsStuff) {
			// Item 735 clears slots 0 to 6 at once, but only when at least one of them is set;
			// otherwise the item stays equipped.
			if (Mystuff.Statu [0] > 0 || Mystuff.Statu [1] > 0 || Mystuff.Statu [2] > 0 || Mystuff.Statu [3] > 0 || Mystuff.Statu [4] > 0 || Mystuff.Statu [5] > 0 || Mystuff.Statu [6] > 0) {
				// Every item use follows the same sequence: grab animation, a message with the
				// gear name in the current language, the effect, a particle, the idle animation
				// and a status panel refresh. It ends with assistItem = -1 and RenewStuffWeapon,
				// so each item fires once.
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				for (int i = 0; i <= 6; i++) {
					Mystuff.Statu [i] = 0;
				}
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				MyStuffStatus.GetComponent<Self_showstatus> ().Renew ();
				assistItem = -1;
				RenewStuffWeapon ();
			}
		}
		if (!conter) {
			//石化檢查
			if (Caster.Statu [7] == 1) {
				yield return new WaitForSeconds (0.5f);
				yield return StartCoroutine (ShowText (AF.MC.GetString(122) + Caster.Name + "!"));
				int HP_Recorder = Caster.HP;
				yield return StartCoroutine (InstantKill (Self_Minnon, Caster, Caster, false, HP_Recorder));
				yield break;
			} else if(Caster.Statu[7] > 1) {
				yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString(123) + (Caster.Statu [7]-1) + AF.MC.GetString(124)));
			}
			//中毒檢查
			if (Caster.Statu [0] > 0) {
				// Item 729 cures poison in place of taking poison damage this turn.
				if (assistItem == 729 && IsStuff) {
					CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
					yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
					Mystuff.Statu [0] = 0;
					InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
					CA.Animate_start (1, "right_still");
					MyStuffStatus.GetComponent<Self_showstatus> ().Renew ();
					assistItem = -1;
					RenewStuffWeapon ();
				} else {
					yield return new WaitForSeconds (0.5f);
					yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString (108)));
					if (Caster.skills.Contains (292)) {
						yield return StartCoroutine (ShowText(Caster.Name+AF.MC.GetString(125)));
						// With skill 292, poison heals instead of hurting. The amount is 10% of
						// Attribute[0], rounded by adding 0.5 before truncation: 95 gives
						// (int)(9.5+0.5) = 10.
						int HP_change = (int)(Caster.Attribute [0] * 0.1f + 0.5f);
						yield return StartCoroutine (ShowGetHeal (Self_Minnon, Caster, HP_change, false));
					} else {
						// Poison damage is 10% of Attribute[0], rounded, with a minimum of 1. It
						// is then clamped so an HP of 1 or more never falls below 1: with HP 5 and
						// a computed 12 the damage becomes 4, and at HP 1 it becomes 0.
						int HP_change = (int)(Caster.Attribute [0] * 0.1f + 0.5f);
						if (HP_change == 0) {
							HP_change = 1;
						}
						if (HP_change >= Caster.HP) {
							HP_change = Caster.HP - 1;
						}
						if (Caster.HP == 1) {
							HP_change = 0;
						}
						yield return StartCoroutine (ShowGetHurt (Self_Minnon, Caster, Caster, false, HP_change, false));
						// If HP has reached 0 after the hurt, the turn ends here and the caster
						// never acts.
						if (Caster.HP <= 0) {
							yield break;
						}
					}
				}
			}
		}
		//黑暗詛咒
		if (Caster.Statu [3] > 0) {
			if (assistItem == 734 && IsStuff) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				Mystuff.Statu [3] = 0;
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				MyStuffStatus.GetComponent<Self_showstatus> ().Renew ();
				assistItem = -1;
				RenewStuffWeapon ();
			} else {
				yield return new WaitForSeconds (0.5f);
				act = false;
				yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString(111)));
			}
		}
		//黑曜石
		else if (Caster.Statu [1] > 0) {
			if (assistItem == 731 && IsStuff) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				Mystuff.Statu [1] = 0;
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				MyStuffStatus.GetComponent<Self_showstatus> ().Renew ();
				assistItem = -1;
				RenewStuffWeapon ();
			} else {
				yield return new WaitForSeconds (0.5f);
				act = false;
				yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString(109)));
			}
		}
		// The remaining items trigger only while the caster can still act. At most one fires,
		// because the branches share one else-if chain on the single assistItem value. Items 726
		// and 736 heal 30% of Attribute[0] at or below half HP, 727 heals 50% at or below half,
		// and 728 heals Attribute[0] in full at or below 30%. For example, Attribute[0] = 200
		// gives item 726 a threshold of 100 and a 60-point heal.
		if (IsStuff && act && assistItem >= 726 && assistItem <= 736) {
			if (assistItem == 726 && Mystuff.HP <= (int)(Mystuff.Attribute [0] * 0.5f)) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				yield return StartCoroutine (ShowGetHeal (Stuff, Mystuff, (int)(Mystuff.Attribute [0] * 0.3f), false));
				assistItem = -1;
				RenewStuffWeapon ();
			} else if (assistItem == 727 && Mystuff.HP <= (int)(Mystuff.Attribute [0] * 0.5f)) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				yield return StartCoroutine (ShowGetHeal (Stuff, Mystuff, (int)(Mystuff.Attribute [0] * 0.5f), false));
				assistItem = -1;
				RenewStuffWeapon ();
			} else if (assistItem == 728 && Mystuff.HP <= (int)(Mystuff.Attribute [0] * 0.3f)) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				yield return StartCoroutine (ShowGetHeal (Stuff, Mystuff, Mystuff.Attribute [0], false));
				assistItem = -1;
				RenewStuffWeapon ();
			} else if (assistItem == 730 && Mystuff.Statu [2] > 0) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				Mystuff.Statu [2] = 0;
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				MyStuffStatus.GetComponent<Self_showstatus> ().Renew ();
				assistItem = -1;
				RenewStuffWeapon ();
			} else if (assistItem == 732 && Mystuff.Statu [4] > 0) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				Mystuff.Statu [4] = 0;
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				MyStuffStatus.GetComponent<Self_showstatus> ().Renew ();
				assistItem = -1;
				RenewStuffWeapon ();
			} else if (assistItem == 733 && Mystuff.Statu [6] > 0) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				Mystuff.Statu [6] = 0;
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				MyStuffStatus.GetComponent<Self_showstatus> ().Renew ();
				assistItem = -1;
				RenewStuffWeapon ();
			} else if (assistItem == 736 && Mystuff.HP <= (int)(Mystuff.Attribute [0] * 0.5f)) {
				CA.ItemGrabWave (1, true, false, false, AF.item.GearList [assistItem]);
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (126) + AF.Sys.Gear [assistItem] [1 + AF.LanguageSetting]));
				InstanPartical (AF.item.Partical_Advanture [0], Stuff.transform.position + new Vector3 (0, 15, 0));
				CA.Animate_start (1, "right_still");
				yield return StartCoroutine (ShowGetHeal (Stuff, Mystuff, (int)(Mystuff.Attribute [0] * 0.3f), false));
				// Besides healing, item 736 puts status 12 with value 3 on the caster through
				// PutStatusIntoSC.
				yield return StartCoroutine (PutStatusIntoSC (Mystuff, 12, 3));
				assistItem = -1;
				RenewStuffWeapon ();
			}
		}

		// With no skill chosen, knowing skill 243, 244 or 245 swaps the basic attack for skill
		// 104, 105 or 106. Each matching skill is shown and each overwrites the last, so 245 wins
		// when several are known.
		if (skill == -1) {
			if (Caster.skills.Contains (243)) {
				yield return StartCoroutine (ShowSkill (243, Caster, Self_Minnon));
				skill = 104;
			}
			if (Caster.skills.Contains (244)) {
				yield return StartCoroutine (ShowSkill (244, Caster, Self_Minnon));
				skill = 105;
			}
			if (Caster.skills.Contains (245)) {
				yield return StartCoroutine (ShowSkill (245, Caster, Self_Minnon));
				skill = 106;
			}
		}
		//麻痺判定
		if (Caster.Statu [2] > 0 && skill != 405 && act) {
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString(110)));
			int rand_n = UnityEngine.Random.Range (0, 100);
			if (rand_n < 50) {
				act = false;
				yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString(112)));
			}
		} else if (Caster.Statu [6] > 0 && skill >= AF.SkillCode[1] && skill < AF.SkillCode[2] && act) {
			yield return new WaitForSeconds (0.5f);
			act = false;
			yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString(114)));
		}
		//混亂判定
		if (Caster.Statu [5] > 0 && act) {
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString(113)));
			int rand = UnityEngine.Random.Range (0, 100);
			if (rand > 40) {
				miss = true;
			}
		}
		if (act) {
			if (skill == -1) {
				// Integer Range excludes its upper bound, so one of the four strings 265 to 268 is
				// spoken before the basic attack.
				int speak_MC_i = UnityEngine.Random.Range (265, 269);
				yield return StartCoroutine (ShowText (Caster.Name + AF.MC.GetString (speak_MC_i)));
				yield return StartCoroutine (MeleeAttack (IsStuff, cri_shoot, miss, conter));
			} else {
				yield return StartCoroutine (ShowSkill (skill, Caster, Self_Minnon));
				// AF.SkillCode splits skill ids: below SkillCode[1] goes to MeleeSkills, below
				// SkillCode[2] goes to MagicSkills, and anything higher goes to OtherSkills.
				if (skill < AF.SkillCode [1]) {
					yield return StartCoroutine (MeleeSkills (IsStuff, cri_shoot, miss, skill, conter));
				} else if (skill < AF.SkillCode [2]) {
					// Skill 123 casts a randomly rolled magic skill twice. It first checks that
					// the caster knows some magic skill other than 123. Without one, only a
					// message is shown, which also keeps the reroll loop below from running
					// without end.
					if (skill == 123) {
						bool has = false;

						foreach (int i in Caster.skills) {
							if (i < AF.SkillCode [2] && i >= AF.SkillCode [1] && i != 123) {
								has = true;
							}
						}
						if (!has) {
							yield return StartCoroutine (ShowText (AF.MC.GetString (154)));
							yield return new WaitForSeconds (0.5f);
						} else {
							int skill_wheel = rollSkills (Caster);
							// rollSkills is redrawn until it returns something other than 123
							// itself.
							while (skill_wheel == 123) {
								skill_wheel = rollSkills (Caster);
							}
							InstanPartical (AF.item.Partical_Advanture [56], Self_Minnon.transform.position + new Vector3 (0, 15, 0));
							yield return new WaitForSeconds (0.5f);
							// The same rolled skill is cast twice, and each cast starts its own
							// animator and runs its own MagicSkills call.
							for (int i = 0; i < 2; i++) {
								MagicSkillsAnimatorStart (IsStuff, 1, skill_wheel);
								yield return StartCoroutine (MagicSkills (IsStuff, miss, 2, skill_wheel, conter));
							}
						}
					} else {
						MagicSkillsAnimatorStart (IsStuff, 1, skill);
						yield return StartCoroutine (MagicSkills (IsStuff, miss, 2, skill, conter));
					}

				} else {
					OtherSkillsAnimatorStart (IsStuff, 1);
					yield return StartCoroutine (OtherSkills (IsStuff, miss, skill));
				}
			}
		}
	}
}
